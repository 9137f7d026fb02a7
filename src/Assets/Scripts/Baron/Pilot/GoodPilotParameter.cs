using System;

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
        string[] spl = data.Split(new string[] { "//" }, StringSplitOptions.None)[0].Split(new string[] { " " }, StringSplitOptions.None);
        pilotMinTime = spl.Length <= 0 ? 0 : float.Parse(spl[0]);
        pilotMaxTime = spl.Length <= 1 ? 0 : float.Parse(spl[1]);
        baronMinTime = spl.Length <= 2 ? 0 : float.Parse(spl[2]);
        baronMaxTime = spl.Length <= 3 ? 0 : float.Parse(spl[3]);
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
