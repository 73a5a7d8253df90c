// Stand-in for the Unity engine: events, the event system's handler interfaces, uGUI and TextMeshPro.
// Not Unity's code. Nothing is drawn: the components keep their values and notify as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added by code, and persistent calls that the scene wires (copied by Instantiate).</summary>
    public abstract class UnityEventBase
    {
        internal class Persistent { public Object target; public string method; public object[] args; }
        internal List<Persistent> persistent = new List<Persistent>();

        /// <summary>Wires a scene call: target's public method by name, with fixed arguments or the event's own.</summary>
        public void AddPersistent(Object target, string method, params object[] args)
        {
            persistent.Add(new Persistent { target = target, method = method, args = args });
        }
        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            var n = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            n.persistent = persistent.Select(p => new Persistent { target = (Object)remap(p.target), method = p.method, args = p.args }).ToList();
            return n;
        }
        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var p in persistent.ToList())
            {
                if (p.target == null) continue;
                var args = p.args.Length > 0 ? p.args : dynamicArgs;
                var m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == p.method && x.GetParameters().Length == args.Length)
                    ?? p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).First(x => x.Name == p.method && x.GetParameters().Length == 0);
                if (m.GetParameters().Length == 0) args = new object[0];
                var conv = args.Select((a, i) => a is IConvertible ? Convert.ChangeType(a, m.GetParameters()[i].ParameterType) : a).ToArray();
                Engine.Guard(() => m.Invoke(p.target, conv));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var c in calls.ToList()) Engine.Guard(() => c());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg)
        {
            InvokePersistent(new object[] { arg });
            foreach (var c in calls.ToList()) Engine.Guard(() => c(arg));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public class AbstractEventData { }
    public class BaseEventData : AbstractEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position; }
    public class UIBehaviour : MonoBehaviour { }
    public abstract class BaseRaycaster : UIBehaviour { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>Canvases with a higher order are drawn above, and take the pointer first.</summary>
        public int sortingOrder;
        /// <summary>The camera that draws a Screen Space - Camera canvas; a disabled one draws nothing.</summary>
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        Material _material;
        /// <summary>
        /// Unity's Graphic falls back to one shared default material. This stub creates and keeps a
        /// new Material for each graphic the first time it is read.
        /// </summary>
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float _fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic { public string text = ""; }

    public class GraphicRaycaster : BaseRaycaster { }

    public class Selectable : UIBehaviour { public bool interactable = true; }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// The event data is ignored, so a click with any mouse button invokes onClick. Unity's
        /// Button reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        float _value;
        public float value
        {
            get { return Clamp(_value); }
            set
            {
                float v = Clamp(value);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
        float Clamp(float v)
        {
            v = Mathf.Clamp(v, minValue, maxValue);
            return wholeNumbers ? (float)Math.Round(v) : v;
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
        /// <summary>
        /// The event data is ignored, so any mouse button flips the toggle. Unity reacts only to
        /// the left button and also applies the rules of a ToggleGroup.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) isOn = !isOn; }
    }

    public class Scrollbar : Selectable
    {
        float _value;
        /// <summary>
        /// Setting the value only clamps it and raises no event. Unity's Scrollbar has an
        /// onValueChanged event that fires when the value changes.
        /// </summary>
        public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class TMP_Text : MaskableGraphic { public string text = ""; }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        string _text = "";
        /// <summary>
        /// Setting text here only stores it. TMP's TMP_InputField also raises onValueChanged when
        /// the text changes. This stub never invokes onEndEdit itself.
        /// </summary>
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public override string ToString() { return text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText;
        public Image captionImage;
        List<OptionData> _options = new List<OptionData>();
        int _value;
        public List<OptionData> options { get { return _options; } set { _options = value; RefreshShownValue(); } }

        public int value
        {
            get { return _value; }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                bool changed = v != _value;
                _value = v;
                RefreshShownValue();
                if (changed) onValueChanged.Invoke(v);
            }
        }
        public void ClearOptions() { options.Clear(); _value = 0; RefreshShownValue(); }
        public void AddOptions(List<string> o) { options.AddRange(o.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<OptionData> o) { options.AddRange(o); RefreshShownValue(); }
        void RefreshShownValue()
        {
            var o = _value < options.Count ? options[_value] : null;
            if (captionText != null) captionText.text = o == null ? "" : o.text;
            if (captionImage != null) captionImage.sprite = o?.image;
        }
    }
}
