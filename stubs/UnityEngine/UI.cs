// Stand-in for the Unity engine (part: UnityEngine.UI, EventSystems, Events; no drawing, layout calls do nothing), not Unity itself.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<System.Delegate> calls = new List<System.Delegate>();
        public void RemoveAllListeners() { calls.Clear(); }

        // The copy in a copied object tree: a listener on an object of the tree calls its copy, as the editor's listeners do.
        internal UnityEventBase Clone(IDictionary<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.ConvertAll(c => c.Target != null && map.TryGetValue(c.Target, out object to) ? System.Delegate.CreateDelegate(c.GetType(), to, c.Method) : c);
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return !(go is null) && go.activeInHierarchy && enabled; }
    }

    // Selection only: the host selects objects through Selectable.Select / SetSelectedGameObject.
    public class EventSystem : UIBehaviour
    {
        static EventSystem cur;
        public static EventSystem current { get { return cur && cur.IsActive() ? cur : cur = Engine.Lazy<EventSystem>("EventSystem", null); } }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
            if (UI.InputField.focused && UI.InputField.focused.go != (object)selected) UI.InputField.focused = null;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        Color c = Color.white;
        public virtual Color color { get { return c; } set { c = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string t = "";
        public virtual string text { get { return t; } set { t = value ?? ""; } }
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = value < 0 ? 0 : value > 1 ? 1 : value; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    // The host focuses a field with Select() + ActivateInputField(); one field at most is focused.
    public class InputField : Selectable
    {
        internal static InputField focused;
        string t = "";
        public Text textComponent;
        public string text { get { return t; } set { t = value ?? ""; if (textComponent) textComponent.text = t; } }
        public bool isFocused { get { return focused == this && IsActive(); } }
        public void ActivateInputField() { focused = this; }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        // A change calls the listeners, as the engine does.
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition;
        /// <summary>
        /// Plain fields in this stub: setting them moves no content, unlike Unity, where they are
        /// properties that scroll the content.
        /// </summary>
        public float verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// An empty component here; Unity's ContentSizeFitter resizes its RectTransform to the
    /// preferred size of its content.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour { }

    public abstract class LayoutGroup : UIBehaviour
    {
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
