// Stand-in for Unity UI: the base of UI components and the pointer event data the host hands to handlers.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnRectTransformDimensionsChange() { }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class EventSystem : UIBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is dropped in this stub, whereas Unity keeps it on the event
        /// data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerDrag { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
