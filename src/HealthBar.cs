/*
 * Every frame, reads the life count from `Upgrade.GetLifes()` and redraws the lives panel. Hearts
 * below the count turn red and the rest grey-blue. While below `MAX_LIFE_COUNT` it shows a mm:ss
 * countdown to the next life, otherwise "MAX". It also toggles the object groups for having lives
 * and for having none.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Image[] hearts;
    public Text timer;
    public GameObject[] noLifes;
    public GameObject[] isLifes;
    public GameObject[] showTimers;
    public void Update()
    {
        // This is the index of the last filled heart, e.g. 3 lives gives 2, so hearts 0, 1 and 2
        // are red.
        int lifes = Upgrade.GetLifes() - 1;
        for (int t = 0;t < CONST.MAX_LIFE_COUNT; t ++)
        {
            hearts[t].color = t > lifes ? new Color32 (47, 94, 121, 255) : new Color32 (255, 59, 59, 255);
        }

        if (Upgrade.GetLifes() < CONST.MAX_LIFE_COUNT)
        {
            // Adding one second means the display never reads 00:00 while waiting, e.g. 59
            // remaining seconds shows "01:00".
            int res = Upgrade.GetNextSeconds() + 1;
            timer.text = (res / 60).ToString("00") + ":" + (res % 60).ToString("00");
            foreach (GameObject g in showTimers)
                g.SetActive (true);
        }
        else
        {
            timer.text = "MAX";
            foreach (GameObject g in showTimers)
                g.SetActive (false);
        }

        foreach (GameObject g in noLifes)
            g.SetActive (Upgrade.GetLifes() <= 0);

        foreach (GameObject g in isLifes)
            g.SetActive (Upgrade.GetLifes() > 0);
    }
}
