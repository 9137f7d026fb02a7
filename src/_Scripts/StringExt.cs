/*
 * String helpers; WordCount splits on spaces, periods and question marks, so "Hi. Who?" gives 2.
 */
using System;
using UnityEngine;

public static class StringExt
{
	public static int WordCount( this string str )
	{
		return str.Split( new char[]{' ', '.', '?'}, StringSplitOptions.RemoveEmptyEntries ).Length;
	}
	public static int EnumParse<T>( this string value )
	{
		// Only enum values 0 to 99 can match; anything else gives -1.
		for ( int i = 0; i < 100; i++ )
		{
			if ( Enum.GetName( typeof(T), i ) == value )
				return i;
		}
		return -1;
	}
}
