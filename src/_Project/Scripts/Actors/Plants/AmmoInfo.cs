using UnityEngine;
using UnityEngine.UI;

// A plant's ammo count and, while it reloads, the part of the reload still to go.
public class AmmoInfo : MonoBehaviour
{
    public Text count;
    public Image reload;

    public void SetInfo(int ammo, int maxAmmo)
    {
        if (count != null)
        {
            count.text = maxAmmo > 0 ? ammo.ToString() : "";
        }
        if (reload != null)
        {
            reload.fillAmount = 0f;
        }
    }

    public void Reload(float value)
    {
        if (reload != null)
        {
            reload.fillAmount = value;
        }
    }
}
