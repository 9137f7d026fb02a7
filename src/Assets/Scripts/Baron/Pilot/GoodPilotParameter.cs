/*
 * Holds four timing values for pilots and the baron, parsed from a text line. Text after "//" is
 * ignored, and fields are separated by spaces and read with the invariant culture. For example,
 * "1.5 3 // note" gives 1.5 and 3, and missing fields default to 0. ToString writes the values
 * back space-separated in constructor order.
 */
using System;
using System.Globalization;

public class GoodPilotParameter
{
    public float pilotMinTime;
    public float pilotMaxTime;
    public float baronMinTime;
    public float baronMaxTime;

    public GoodPilotParameter() : this (0f, 0f, 0f, 0f) {
    }

    public GoodPilotParameter(float pilotMinTime, float pilotMaxTime, float baronMinTime, float baronMaxTime)
    {
        this.pilotMinTime = pilotMinTime;
        this.pilotMaxTime = pilotMaxTime;
        this.baronMinTime = baronMinTime;
        this.baronMaxTime = baronMaxTime;
    }

    public GoodPilotParameter(string data)
    {
        string[] spl = data.Split(new string[] { "//" }, StringSplitOptions.None)[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
        pilotMinTime = spl.Length <= 0 ? 0 : float.Parse(spl[0], CultureInfo.InvariantCulture);
        pilotMaxTime = spl.Length <= 1 ? 0 : float.Parse(spl[1], CultureInfo.InvariantCulture);
        baronMinTime = spl.Length <= 2 ? 0 : float.Parse(spl[2], CultureInfo.InvariantCulture);
        baronMaxTime = spl.Length <= 3 ? 0 : float.Parse(spl[3], CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
        string result = string.Empty;
        result += pilotMinTime.ToString() + " ";
        result += pilotMaxTime.ToString() + " ";
        result += baronMinTime.ToString() + " ";
        result += baronMaxTime.ToString();
        return result;
    }
}
