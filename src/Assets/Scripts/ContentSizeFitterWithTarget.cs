using EventType = UnityEngine.EventType;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Resizes the target RectTransform to fit the preferred size of this object's content.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class ContentSizeFitterWithTarget : UIBehaviour, ILayoutSelfController
{
    public RectTransform targetRectTransform;

	[NonSerialized]
    private RectTransform m_Rect;
    private RectTransform rectTransform
	{
		get
		{
			if (m_Rect == null)
				m_Rect = GetComponent<RectTransform>();
			return m_Rect;
		}
	}

	private DrivenRectTransformTracker m_Tracker;

	protected override void OnEnable()
	{
		base.OnEnable();
		SetDirty();
	}

	protected override void OnDisable()
	{
		// Release the driven size first, then request a rebuild so the layout is recomputed
		// without this fitter.
		m_Tracker.Clear();
		LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
		base.OnDisable();
	}

	protected override void OnRectTransformDimensionsChange ()
	{
		SetDirty();
	}

	private void HandleSelfFittingAlongAxis(int axis)
	{
        // Without a target the fitter drives nothing, and the tracker stays empty.
        if (targetRectTransform == null) return;

		// Registering the axis marks the target's size as driven, and the next Clear releases it
		// again.
		m_Tracker.Add(this, targetRectTransform, (axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY));
		targetRectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, LayoutUtility.GetPreferredSize(rectTransform, axis));
	}

	/// <summary>
	/// Calculate and apply the horizontal component of the size to the target RectTransform
	/// </summary>
	public virtual void SetLayoutHorizontal()
	{
		// Unity runs the horizontal pass before the vertical one, so the tracker is cleared only
		// here. Clearing it in SetLayoutVertical would drop the X drive added moments earlier.
		m_Tracker.Clear();
        
		HandleSelfFittingAlongAxis(0);
	}

	/// <summary>
	/// Calculate and apply the vertical component of the size to the target RectTransform
	/// </summary>
	public virtual void SetLayoutVertical()
	{
		HandleSelfFittingAlongAxis(1);
	}
	
	protected void SetDirty()
	{
		// An inactive fitter never queues a rebuild.
		if (!IsActive())
			return;

		LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
	}
}
