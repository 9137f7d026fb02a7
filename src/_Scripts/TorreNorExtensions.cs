/*
 * Left-pads the absolute value with zeros to the length of format, then restores the sign: -7 with
 * "000" gives "-007".
 */
using UnityEngine;

public static class TorreNorExtensions
{
	public static string ToStringMy( this int value, string format )
	{
		bool isMinus = value < 0;
		if ( isMinus )
			value = -value;

		string res = value.ToString();

		int count = format.Length - res.Length;
		for ( int i = count; i > 0; i-- )
			res = "0" + res;

		if ( isMinus )
			res = "-" + res;

		return res;
	}
}
