using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace GameHost
{
    /// <summary>
    /// What the editor does for a scene or a prefab: objects named as the scripts look them up,
    /// components added, fields and button clicks wired.
    /// </summary>
    public static class Build
    {
        public static readonly Sprite BlankSprite = Art("blank");

        /// <summary>A blank placeholder sprite with the given name.</summary>
        public static Sprite Art(string name) => UnityEngine.Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));

        public static GameObject Make(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            return Make(name, parent, types);
        }

        public static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component => Ui(name, parent, typeof(T)).GetComponent<T>();

        public static SpriteRenderer Picture(string name, Transform parent)
        {
            var r = Make(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            r.sprite = BlankSprite;
            return r;
        }

        public static Text Label(string name, Transform parent, string text = "0")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static TextMeshProUGUI Tmp(string name, Transform parent) => Add<TextMeshProUGUI>(name, parent);

        /// <summary>A button with its image, its click wired to target.method (with fixed arguments if any).</summary>
        public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null, params object[] args)
        {
            var b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            b.image.sprite = BlankSprite;
            if (target != null) b.onClick.AddPersistentListener(target, method, args);
            return b;
        }

        public static Toggle Toggle(string name, Transform parent, bool on = true)
        {
            var t = Ui(name, parent, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            t.isOn = on;
            return t;
        }

        /// <summary>Sets a field as the inspector does, a private [SerializeField] one included.</summary>
        public static void Set(object component, string field, object value) =>
            component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .SetValue(component, value);
    }
}
