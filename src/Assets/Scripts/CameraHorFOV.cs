/*
 * Intro and loading camera. Awake sets the vertical FOV from the screen aspect (or to 80 with
 * noFOV), decides from the stored level whether the intro is still needed, and schedules Fade
 * after 8 s to slide the skip button in. Load picks the menu start index, fades to black and loads
 * scene 1 asynchronously.
 */
using UnityEngine;
using System.Collections;


using UnityEngine.UI;

public class CameraHorFOV : MonoBehaviour
{
    public bool noFOV;
    public GameObject loadingText;
    public RectTransform skipButton;
    public Image fade;

    private bool _intro;

    public static bool needAnim;

    public
    void
    Awake ()
    {
        if (!noFOV)
        {
            // aspect is height/width, inverted when the screen is taller than wide, so it never
            // exceeds 1.
            float aspect = 1.0f * Screen.height / Screen.width;
            if (aspect > 1.0f)
                // 1.265f considered like 1600 / 1264
                aspect = 1.0f / aspect;
            // fov = 2·atan(1.265·aspect). For 1280×720, aspect is 0.5625, atan(0.7116) ≈ 35.4°, so
            // fov ≈ 70.8°.
            float fov = 2.0f * Mathf.Atan (1.265f * aspect);
            GetComponent<Camera> ().fieldOfView = fov * Mathf.Rad2Deg;
        }
        // Levels are counted as location·30 + level; anything below 89 still gets the intro. For
        // example, location 2, level 28 gives 88.
        _intro = GameLogic.locationNumber * 30 + GameLogic.levelNumber < 89;
        // Invoke by name reaches the parameterless Fade overload.
        Invoke ("Fade", 8f);
        if (noFOV)
            GetComponent<Camera> ().fieldOfView = 80f;
    }

    public
    void
    OnDestroy ()
    {
    }

    public
    void
    Load ()
    {
        skipButton.anchoredPosition = new Vector2 (220f, 20f);
        if (_intro)
        {
            loadingText.gameObject.SetActive (false);
            StartCoroutine (Fade (1f));
            needAnim = true;
            MenuController.startMenuIndex = 2;
        }
        else
        {
            loadingText.gameObject.SetActive (false);
            StartCoroutine (Fade (1f));
            needAnim = false;
            MenuController.startMenuIndex = 1;
        }
    }

    private
    void
    Fade ()
    {
        fade.gameObject.SetActive (true);
        fade.color = Color.clear;
        // ShowButton then moves x along 240·EaseInBack(t/total) - 20 as t falls to 0.
        skipButton.anchoredPosition = new Vector2 (220, 20);
        StartCoroutine (ShowButton (0.5f));
    }

    IEnumerator
    Fade (float time)
    {
        float total = time;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            // Alpha rises from 0 to 1 over the given time.
            fade.color = Color.black * (1f - time / total);
            yield return new WaitForEndOfFrame ();
        }
        loadingText.gameObject.SetActive (true);
        yield return new WaitForEndOfFrame ();
        Application.LoadLevelAsync (1);
    }

    IEnumerator
    ShowButton (float time)
    {
        float total = time;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            skipButton.anchoredPosition = new Vector2 (240 * Easing.EaseInBack (time / total) - 20, 20);
            yield return new WaitForEndOfFrame ();
        }
    }

    public
    void
    Start ()
    {
    }

    public void SkipActive ()
    {
    }
}
