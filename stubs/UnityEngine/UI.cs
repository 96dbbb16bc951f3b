// Stand-in for the Unity engine's UnityEvent/UnityAction, its UI (Text, Image, RawImage, Slider,
// Button, Toggle, Canvas, BaseMeshEffect, VertexHelper, UIVertex, Gradient) and EventSystem.
// The calls the editor wires into an event (persistent listeners) are kept apart from those added
// at run time, so that a copied prefab calls its own copy, as the serializer does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();
        protected readonly List<Delegate> calls = new List<Delegate>();

        /// <summary>The editor's wiring: call target.method, with the given arguments or the event's own.</summary>
        public void AddPersistentListener(Object target, string method, params object[] args) => persistent.Add((target, method, args));

        internal UnityEventBase CopyWith(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(p => (map(p.target), p.method, p.args.Select(a => a is Object o ? map(o) : a).ToArray())).ToList();
            return copy;
        }

        protected void Fire(params object[] eventArgs)
        {
            foreach (var (target, method, args) in persistent.ToList())
            {
                if (!target) continue;
                var call = args.Length > 0 ? args : eventArgs;
                if (target is MonoBehaviour b) Engine.Send(b, method, call);
                else target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == call.Length).Invoke(target, call);
            }
            // A listener whose object is destroyed is skipped, as the engine does.
            foreach (var d in calls.ToList())
                if (!(d.Target is Object o) || o) Invoke(d);
        }

        protected abstract void Invoke(Delegate d);
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() => Fire();
        protected override void Invoke(Delegate d) => ((UnityAction)d)();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        T0 arg0;
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 a) { arg0 = a; Fire(a); }
        protected override void Invoke(Delegate d) => ((UnityAction<T0>)d)(arg0);
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        T0 arg0; T1 arg1;
        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => calls.Remove(call);
        public void Invoke(T0 a, T1 b) { arg0 = a; arg1 = b; Fire(a, b); }
        protected override void Invoke(Delegate d) => ((UnityAction<T0, T1>)d)(arg0, arg1);
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        /// <summary>Set by the host when its pointer is over a UI element.</summary>
        public bool pointerOverUI;
        void OnEnable() => current = this;
        /// <summary>
        /// Returns only the flag the host sets; Unity's EventSystem works this out from its own
        /// raycast of the pointer.
        /// </summary>
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Looks up an Image on the same object; Unity's Selectable.image returns its target
        /// graphic cast to Image, which may sit on another object.
        /// </summary>
        public Image image => GetComponent<Image>();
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
        bool value = true;

        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float current;
        /// <summary>
        /// Clamps to 0..1 and raises no event; Unity's Slider clamps to its own minValue and
        /// maxValue and invokes onValueChanged when the value changes.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => vertices.Count;
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void AddTriangle(int a, int b, int c) => indices.AddRange(new[] { a, b, c });
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(indices.Select(i => vertices[i]));
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            colors = colorKeys.OrderBy(k => k.time).ToArray();
            alphas = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        /// <summary>Blends the keys either side of time, clamped to the first and last key.</summary>
        public Color Evaluate(float time)
        {
            var c = Blend(colors.Select(k => (k.time, k.color)).ToArray(), time);
            c.a = Blend(alphas.Select(k => (k.time, new Color(0, 0, 0, k.alpha))).ToArray(), time).a;
            return c;
        }

        static Color Blend((float time, Color color)[] keys, float t)
        {
            if (t <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Color.Lerp(keys[i - 1].color, keys[i].color, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].color;
        }
    }
}
