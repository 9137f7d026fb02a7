/*
 * Holds a count and an infantry chance for the pilot and for the baron. Every constructor clamps
 * counts to 1–6 and chances to 0–1, and the string constructor reads the same four values, in the
 * same order, that ToString writes.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class	DescentParameter
{
    public int		countPilot;
    public int		countBaron;
    public float	infantryChansePilot;
    public float	infantryChanseBaron;

	public	DescentParameter() : this(1, 1f) {}
    /// <summary>
    /// The single count and chance are copied to both the pilot and the baron.
    /// </summary>
    public	DescentParameter(int count, float infantryChanse) : this(count, infantryChanse, count, infantryChanse) {}
    public	DescentParameter(int countPilot, float infantryChansePilot, int countBaron, float infantryChanseBaron)
    {
        this.countPilot	            = Mathf.Clamp(countPilot, 1, 6);
        this.countBaron	            = Mathf.Clamp(countBaron, 1, 6);
        this.infantryChansePilot	= Mathf.Clamp(infantryChansePilot, 0f, 1f);
        this.infantryChanseBaron	= Mathf.Clamp(infantryChanseBaron, 0f, 1f);
    }
    public	DescentParameter(string data)
    {
        // Everything from the first '/' onward is dropped, and the rest is split on spaces with
        // empty entries ignored. Example: "3 0.5 // note" gives pilot 3 and 0.5, and the baron
        // copies both. "9" clamps to 6 with a chance of 1.
        string[]	parameters  = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // int.Parse and float.Parse throw on a field that is not a number.
        countPilot	            = parameters.Length <= 0 ? 1 : Mathf.Clamp(int.Parse(parameters[0]), 1, 6);
        infantryChansePilot	    = parameters.Length <= 1 ? 1f : Mathf.Clamp(float.Parse(parameters[1], CultureInfo.InvariantCulture), 0f, 1f);
        countBaron	            = parameters.Length <= 2 ? countPilot : Mathf.Clamp(int.Parse(parameters[2]), 1, 6);
        infantryChanseBaron	    = parameters.Length <= 3 ? infantryChansePilot : Mathf.Clamp(float.Parse(parameters[3], CultureInfo.InvariantCulture), 0f, 1f);
    }

    public override string	ToString ()
    {
        string	data	= string.Empty;

        data            += countPilot.ToString() + " ";
        data            += infantryChansePilot.ToString() + " ";
        data            += countBaron.ToString() + " ";

        return data + infantryChanseBaron.ToString();
    }
}
