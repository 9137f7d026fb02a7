using UnityEngine;
using System;

[System.Serializable]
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
		string[] array = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		x = ((array.Length > 0) ? int.Parse(array[0]) : 0);
		y = ((array.Length > 1) ? int.Parse(array[1]) : 0);
		width = ((array.Length > 2) ? int.Parse(array[2]) : 0);
	}

	public override string ToString()
	{
		string text = string.Empty;
		text = text + x + " ";
		text = text + y + " ";
		return text + width;
	}
}
