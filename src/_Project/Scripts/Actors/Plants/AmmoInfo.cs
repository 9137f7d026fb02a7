using UnityEngine;
using UnityEngine.UI;

// A plant's ammo count and, while it reloads, a circle filled by the part of the reload still to go.
public class AmmoInfo : MonoBehaviour
{
    public Text count;
    public CircleFillMesh reload;

    public void SetInfo(int ammo, int maxAmmo)
    {
        if (count != null)
        {
            count.text = maxAmmo > 0 ? ammo.ToString() : "";
        }
        if (reload != null)
        {
            reload.fill = 0f;
        }
    }

    public void Reload(float value)
    {
        if (reload != null)
        {
            reload.fill = value;
        }
    }
}
