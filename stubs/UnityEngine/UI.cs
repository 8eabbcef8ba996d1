// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): state only, nothing is
// drawn. A prefab's wired events are persistent calls (target, method, argument), which a copy
// points at its own objects, as Unity's serialized events do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();

        /// <summary>A call wired in the editor: method by name on target, with a fixed argument or none.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) { persistent.Add((target, method, arg)); }

        protected void InvokePersistent(object dynamicArg, bool hasDynamic)
        {
            foreach (var (target, method, arg) in persistent.ToList())
            {
                if (!(target is Component c) || c.destroyed) continue;
                object a = arg ?? (hasDynamic ? dynamicArg : null);
                if (a != null && Engine.Send(c, method, new[] { a })) continue;
                if (!Engine.Send(c, method)) Debug.LogError("Missing method " + method + " on " + c.GetType().Name);
            }
        }

        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method, arg) in persistent)
                copy.persistent.Add(((Object)Engine.CopyValue(target, map), method, Engine.CopyValue(arg, map)));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (var c in calls.ToList())
            {
                try { c(); } catch (Exception ex) { Engine.Report(ex); }
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg)
        {
            InvokePersistent(arg, true);
            foreach (var c in calls.ToList())
            {
                try { c(arg); } catch (Exception ex) { Engine.Report(ex); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        /// <summary>
        /// Does nothing here; Unity resizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;
        // Setting a new value fires onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            // Only the value and the event change here; Unity's Toggle also shows or hides its
            // checkmark graphic.
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : Behaviour { }
}
