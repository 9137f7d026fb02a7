using UnityEngine;
using System;

public class FrogParameter
{
    public float frogMinTime;
    public float frogMaxTime;
    public int frogCount;

    public FrogParameter() : this(0, 0, 0) { }
    
    public FrogParameter(string data)
    {
        string[] p = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray());
        frogMinTime = p.Length > 0 ? Single.Parse(p[0]) : 0;
        frogMaxTime = p.Length > 1 ? Single.Parse(p[1]) : 0;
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
