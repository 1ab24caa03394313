// Stand-in for the Unity engine API: the UI components (UnityEngine.UI), UI pointer events
// (UnityEngine.EventSystems) and TextMesh Pro text (TMPro) that the scripts call.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI image: a colour and how much of it is filled.
    /// </summary>
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    /// <summary>
    /// Sizes a UI element in a layout.
    /// </summary>
    public class LayoutElement : MonoBehaviour
    {
    }

    /// <summary>
    /// An on/off switch; a change of isOn invokes onValueChanged, and a click flips it when it is
    /// interactable.
    /// </summary>
    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        bool on;

        public bool interactable = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                isOn = !isOn;
            }
        }

        /// <summary>
        /// The event of a changed value.
        /// </summary>
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// What a pointer event carries.
    /// </summary>
    public class PointerEventData
    {
    }

    /// <summary>
    /// Told when the pointer enters the element.
    /// </summary>
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    /// <summary>
    /// Told when the pointer leaves the element.
    /// </summary>
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>
    /// Told when the element is clicked.
    /// </summary>
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace TMPro
{
    /// <summary>
    /// A UI text.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
