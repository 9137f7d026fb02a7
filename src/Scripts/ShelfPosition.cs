/*
 * A serializable shelf placement stored as "x y width". It can be parsed from a text line and
 * written back in the same order.
 */
using UnityEngine;
using System;

[Serializable]
public class ShelfPosition
{
	public int x;

	public int y;

	public int width;

	public ShelfPosition()
		: this(0, 0, 0)
	{
	}

	public ShelfPosition(int x, int y, int width)
	{
		this.x = x;
		this.y = y;
		this.width = width;
	}

	public ShelfPosition(string data)
	{
		// Splitting on the '/' characters drops everything after the first '/'. For example, "3 5
		// 2 // top" gives 3, 5, 2. Missing fields become 0, and a field that is not a number makes
		// int.Parse throw.
		string[] p = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		x = ((p.Length > 0) ? int.Parse(p[0]) : 0);
		y = ((p.Length > 1) ? int.Parse(p[1]) : 0);
		width = ((p.Length > 2) ? int.Parse(p[2]) : 0);
	}

	public override string ToString()
	{
		string value = string.Empty;
		value = value + x + " ";
		value = value + y + " ";
		return value + width;
	}
}
