// Stand-in for Unity UI: selectables (Button, Toggle, Slider) and the scroll view; they keep their state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : UIBehaviour
    {
        Graphic m_TargetGraphic;

        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = new ColorBlock { disabledColor = new Color(0.784f, 0.784f, 0.784f, 0.502f) };

        // As the editor wires it: the graphic on the same object unless one is set.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                    m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic;
            }
            set
            {
                m_TargetGraphic = value;
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    // onClick: the listeners that the scene wires to the button, run in order when it is pressed.
    public class Button : Selectable
    {
        public class ButtonClickedEvent
        {
            System.Action m_Listeners;

            public void AddListener(System.Action call)
            {
                m_Listeners += call;
            }

            public void Invoke()
            {
                if (m_Listeners != null)
                    m_Listeners();
            }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public Vector2 normalizedPosition { get; set; }

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }
    }
}
