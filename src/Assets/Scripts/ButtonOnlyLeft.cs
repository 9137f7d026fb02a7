/*
 * Button that handles pointer enter and exit only for left-button events. Other pointer buttons
 * never change its hover state.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class ButtonOnlyLeft : Button
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
            base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
            base.OnPointerExit(eventData);
    }
}
