using System;
using System.Globalization;

[System.Serializable]
public class ShelfStuff
{
	public float x;

	public float y;

	public string name;

	public float scale;

	public bool flip;

	public ShelfStuff()
		: this(0f, 0f, string.Empty, 1f, false)
	{
	}

	public ShelfStuff(float x, float y, string name, float scale, bool flip)
	{
		this.x = x;
		this.y = y;
		this.name = name;
		this.scale = scale;
		this.flip = flip;
	}

	public ShelfStuff(string data)
	{
		string[] array = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		name = ((array.Length > 0) ? array[0] : string.Empty);
		x = ((array.Length > 1) ? float.Parse(array[1], CultureInfo.InvariantCulture) : 0f);
		y = ((array.Length > 2) ? float.Parse(array[2], CultureInfo.InvariantCulture) : 0f);
		scale = ((array.Length > 3) ? float.Parse(array[3], CultureInfo.InvariantCulture) : 1f);
		flip = array.Length > 4 && bool.Parse(array[4]);
	}

	public override string ToString()
	{
		string text = string.Empty;
		text = text + name + " ";
		text = text + x + " ";
		text = text + y + " ";
		text = text + scale + " ";
		return text + flip;
	}
}
