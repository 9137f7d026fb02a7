/*
 * Camera helper with a static hook called after each render and a shake other code triggers
 * through static Shake. Shake sets a timer on the one registered instance. Update then bobs the
 * camera vertically with a decaying sine until the timer ends, and resets it to (0, 0, -10).
 */
using UnityEngine;

public class CameraDebug : MonoBehaviour
{
    public delegate void DeferredResultDelegate();

    public static DeferredResultDelegate onPostRenderCallback;

    public float shakeAmplitude = 0.1f;

    static CameraDebug _this;

    float _shakeTime = 0f;

    public void OnPostRender()
    {
        if (onPostRenderCallback != null)
            onPostRenderCallback();
    }

    public void Awake()
    {
        _this = this;
    }

    public void OnDestroy()
    {
        _this = null;
    }

    public static void Shake()
    {
        Shake(0.5f);
    }

    public static void Shake(float time)
    {
        if (_this != null)
            _this._shakeTime = time;
    }

    public void Update()
    {
        // _shakeTime starts at 0, so the first Update snaps the camera to its rest position once,
        // then stops.
        if (_shakeTime >= 0f)
        {
            _shakeTime -= Time.deltaTime;
            if (_shakeTime <= 0f)
            {
                transform.position = -10f * Vector3.forward;
            }
            else
            {
                // The amplitude shakeAmplitude·_shakeTime decays linearly; with 0.25 s left and
                // the default amplitude, the offset peaks at 0.025.
                transform.position = -10 * Vector3.forward + shakeAmplitude * Vector3.up * Mathf.Sin(_shakeTime * 100f) * _shakeTime;
            }
        }
    }
}
