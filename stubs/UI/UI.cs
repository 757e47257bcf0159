// Stand-in for Unity's UI, event and event-system modules: Image, Text, Button, Toggle, Dropdown,
// ScrollRect with its Scrollbar, GridLayoutGroup, Canvas, CanvasScaler; UnityEvent with persistent
// listeners (target, method) that Instantiate points at the copy; PointerEventData and the drag
// handler interfaces. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Host: a listener as the inspector would set it (target, public method, argument).</summary>
        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object dynamicArgument)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToList())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == call.methodName && m.GetParameters().Length <= 1);
                if (method == null)
                {
                    Debug.LogError("Persistent listener " + call.methodName + " not found on " + call.target);
                    continue;
                }
                // A stored argument wins when it is not null, otherwise the event's own value is
                // passed; Unity chooses between the two by the mode recorded for the call, not by
                // whether the argument is null.
                object[] args = method.GetParameters().Length == 0 ? null : new[] { (object)call.argument ?? dynamicArgument };
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in listeners.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored; of Unity's pointer data, only delta is kept.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 delta;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;

        public void SetNativeSize()
        {
            Sprite shown = overrideSprite ?? sprite;
            if (shown != null)
            {
                rectTransform.sizeDelta = shown.rect.size;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition
        {
            None, ColorTint, SpriteSwap, Animation
        }

        public Transition transition = Transition.ColorTint;
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged => m_OnValueChanged;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options = new List<OptionData>();

        public DropdownEvent onValueChanged => m_OnValueChanged;

        public int value
        {
            get { return m_Value; }
            set
            {
                // Any int is stored and reported, even one outside the options; Unity's Dropdown
                // clamps the value into the options' range and refreshes its caption.
                if (m_Value != value)
                {
                    m_Value = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> names)
        {
            options.AddRange(names.Select(n => new OptionData { text = n }));
        }
    }

    public class Scrollbar : Selectable
    {
        internal ScrollRect owner;

        /// <summary>The view's height over the content's height, at most 1.</summary>
        public float size => owner == null ? 1 : owner.ViewOverContent();
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        private float normalized = 1;

        public Scrollbar verticalScrollbar
        {
            get
            {
                if (m_VerticalScrollbar != null)
                {
                    // The scrollbar learns its ScrollRect only here, so its size stays 1 until
                    // this getter has been read once.
                    m_VerticalScrollbar.owner = this;
                }
                return m_VerticalScrollbar;
            }
            set { m_VerticalScrollbar = value; }
        }

        /// <summary>1 is the top, 0 the bottom; the content moves with it.</summary>
        public float verticalNormalizedPosition
        {
            get { return normalized; }
            set
            {
                normalized = Math.Clamp(value, 0, 1);
                if (content != null)
                {
                    float hidden = Math.Max(0, ContentHeight() - ViewHeight());
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, hidden * (1 - normalized));
                }
            }
        }

        private float ViewHeight() => ((RectTransform)transform).rect.height;

        /// <summary>The content's height is its active children's, as a vertical layout makes it.</summary>
        private float ContentHeight()
        {
            return content == null ? 0 : content.children.Where(c => c.gameObject.activeSelf).Sum(c => ((RectTransform)c).rect.height);
        }

        internal float ViewOverContent()
        {
            float contentHeight = ContentHeight();
            return contentHeight <= 0 ? 1 : Math.Min(1, ViewHeight() / contentHeight);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            float hidden = ContentHeight() - ViewHeight();
            if (hidden > 0)
            {
                // The position is clamped to 0..1 at once, with none of the elasticity or inertia
                // of Unity's default ScrollRect; for example, content 600 high in a 200 view
                // leaves 400 hidden, so a drag of 40 upward lowers the position by 0.1.
                verticalNormalizedPosition = normalized - eventData.delta.y / hidden;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(1920, 1080);
    }
}

namespace UnityEngine
{
    public class Canvas : MonoBehaviour
    {
        /// <summary>
        /// Unity recomputes canvas layouts here; this stub does nothing, so sizes stay as they were
        /// set.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public static partial class Host
    {
        /// <summary>
        /// Host: presses an object as a touch would: its Button (when interactable), its Toggle,
        /// else its OnMouseUp.
        /// </summary>
        public static void Tap(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            if (button != null)
            {
                if (button.enabled && button.interactable)
                {
                    button.onClick.Invoke();
                }
            }
            else if (toggle != null)
            {
                if (toggle.enabled && toggle.interactable)
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
            else
            {
                go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
