/*
 * Canvas scaler for the root, screen-space canvas. Each frame it sets the scale factor to screen
 * height / 1280 and publishes it in static scaleFactor. Disabling restores factor 1 and 100 pixels
 * per unit. Update also follows the device into either landscape orientation.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Canvas))]
[ExecuteInEditMode]
public class CanvasScalerAM : UIBehaviour
{
    public static float scaleFactor = 1.0f;

    Canvas m_Canvas;

    float m_PrevScaleFactor = 1;
    float m_PrevReferencePixelsPerUnit = 100;

    protected override void OnDisable()
    {
        SetScaleFactor(1);
        SetReferencePixelsPerUnit(100);
        base.OnDisable();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_Canvas = GetComponent<Canvas>();
        Handle();
    }

    protected void Update()
    {
        Handle();
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            // The casts rely on DeviceOrientation and ScreenOrientation sharing numeric values for
            // the two landscape cases.
            if ((int)Screen.orientation != (int)Input.deviceOrientation)
                Screen.orientation = (ScreenOrientation)Input.deviceOrientation;
        }
    }

    protected void Handle()
    {
        if (m_Canvas == null || !m_Canvas.isRootCanvas)
            return;

        if (m_Canvas.renderMode == RenderMode.WorldSpace)
        {
            return;
        }

        scaleFactor = 1.0f;
        // Example: a 720-pixel-tall screen gives 0.5625.
        scaleFactor = Screen.height / 1280f;
        SetScaleFactor(scaleFactor);
        SetReferencePixelsPerUnit(100);
    }

    protected void SetScaleFactor(float scaleFactor)
    {
        // Caches the last value to skip redundant canvas writes. The cache starts at 1, so a first
        // factor of exactly 1 is not written.
        if (scaleFactor == m_PrevScaleFactor)
            return;

        m_Canvas.scaleFactor = scaleFactor;
        m_PrevScaleFactor = scaleFactor;
    }

    protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit)
    {
        if (referencePixelsPerUnit == m_PrevReferencePixelsPerUnit)
            return;

        m_Canvas.referencePixelsPerUnit = referencePixelsPerUnit;
        m_PrevReferencePixelsPerUnit = referencePixelsPerUnit;
    }


    protected override void Awake()
    {
        var canvas = GetComponent<Canvas>();
        if (canvas.worldCamera == null)
        {
            // Falls back to the main camera when the canvas has none assigned.
            canvas.worldCamera = Camera.main;
        }

        base.Awake();
    }
}
