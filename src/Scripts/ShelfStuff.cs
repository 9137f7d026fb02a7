/*
 * A serializable decoration placed on a shelf, stored as "name x y scale flip" and parsed from a
 * text line in that order.
 */
using System;
using System.Globalization;

[Serializable]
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
		string[] p = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		name = ((p.Length > 0) ? p[0] : string.Empty);
		// Numbers are parsed with the invariant culture, so '.' is the decimal separator on every
		// device.
		x = ((p.Length > 1) ? float.Parse(p[1], CultureInfo.InvariantCulture) : 0f);
		y = ((p.Length > 2) ? float.Parse(p[2], CultureInfo.InvariantCulture) : 0f);
		scale = ((p.Length > 3) ? float.Parse(p[3], CultureInfo.InvariantCulture) : 1f);
		// bool.Parse accepts "True" or "False" in any case and throws on other text. A missing
		// field means no flip.
		flip = p.Length > 4 && bool.Parse(p[4]);
	}

	public override string ToString()
	{
		string value = string.Empty;
		value = value + name + " ";
		value = value + x + " ";
		value = value + y + " ";
		value = value + scale + " ";
		return value + flip;
	}
}
