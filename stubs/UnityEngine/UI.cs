// Stand-in for the Unity engine: the UI, TextMeshPro and event-system holders. There is no event
// wiring: the host calls a handler the way a click would.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float m_FillAmount = 1;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// A plain field here, unlike Unity, where image reads and sets the button's target
        /// graphic.
        /// </summary>
        public Image image;
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;

        public float minValue
        {
            get => m_MinValue;
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set { m_MaxValue = value; this.value = m_Value; }
        }

        // Kept within minValue..maxValue.
        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
