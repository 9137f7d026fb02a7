/*
 * Slides a child from its first preset position toward the preset picked by Show's value, or hides
 * the object when the value is 0. _time falls from 1 to 0 over five seconds, and its square
 * weights the start point, so the motion starts fast and eases out.
 */
using UnityEngine;

public class FogAnim : MonoBehaviour
{
    public Transform child;

    static Vector3[] _position = {
                                    new Vector3(0.6893929f, 0.008822109f, 0.2f),
                                    new Vector3(0.3638577f, 0.008822109f, 0.2f),
                                    new Vector3(0.213f, 0.0f, 0.2f)
                                 };
    float _time;
    int _value;

    public void Show(int value)
    {
        _value = value;
        if (value == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            _time = 1f;
            gameObject.SetActive(true);
            child.localPosition = _position[0];
        }
    }

    public void Update()
    {
        if (_time <= 0)
            return;

        _time = Mathf.Max(_time-Time.deltaTime*0.2f, 0f);

        float progres = _time*_time;
        child.localPosition = _position[0]*progres + (1f - progres)*_position[_value];
    }
}
