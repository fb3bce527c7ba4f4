// Stand-in for the engine's UnityEngine.UI and UnityEngine.EventSystems parts; own code, see README.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        private GameObject m_CurrentSelected;

        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        /// <summary>
        /// Unity also sends OnDeselect to the old selection and ignores a repeat of the current
        /// one; this stub only stores it and sends OnSelect.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
            if (selected == null)
            {
                return;
            }
            BaseEventData eventData = new BaseEventData(this);
            foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
            {
                handler.OnSelect(eventData);
            }
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        public float value
        {
            get { return m_Value; }
            // Unity's Slider clamps between minValue and maxValue and raises onValueChanged; here
            // the floor is always 0 and no event fires.
            set { m_Value = Mathf.Clamp(value, 0f, m_MaxValue); }
        }
    }
}
