/*
 * Holds the frog settings (minimum time, maximum time, count) and converts them to and from one
 * space-separated line of a level file.
 */
using UnityEngine;
using System;
using System.Globalization;

public class FrogParameter
{
    public float frogMinTime;
    public float frogMaxTime;
    public int frogCount;

    public FrogParameter() : this(0, 0, 0) { }
    
    public FrogParameter(string data)
    {
        // Everything from the first '/' is dropped and runs of spaces are ignored. Missing fields
        // become 0, so "2.5 6" gives 2.5, 6 and count 0.
        string[] p = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        frogMinTime = p.Length > 0 ? Single.Parse(p[0], CultureInfo.InvariantCulture) : 0;
        frogMaxTime = p.Length > 1 ? Single.Parse(p[1], CultureInfo.InvariantCulture) : 0;
        frogCount = p.Length > 2 ? Int32.Parse(p[2]) : 0;
    }

    public FrogParameter(float frogMinTime, float frogMaxTime, int frogCount)
    {
        this.frogMinTime = frogMinTime;
        this.frogMaxTime = frogMaxTime;
        this.frogCount = frogCount;
    }

    public override string ToString()
    {
        string value = string.Empty;
        value += frogMinTime.ToString() + " ";
        value += frogMaxTime.ToString() + " ";
        value += frogCount.ToString();
        return value;
    }
}
