// Small helpers for the scene builders: create objects, add the project's components and set what
// an inspector would. Art is a blank, named placeholder.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    static class Build
    {
        /// <summary>
        /// Parents with worldPositionStays false and only then sets localPosition, so position is
        /// relative to the parent, or a world position when parent is null; the default leaves the
        /// object at its parent's origin.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null, Vector3 position = default(Vector3))
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        public static GameObject Prefab(string name)
        {
            return Host.Prefab(name);
        }

        /// <summary>
        /// Adds the component and runs the optional setter on it before returning it, so callers
        /// create and configure a component in one expression; a null setter leaves the component's
        /// own defaults.
        /// </summary>
        public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            T c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static GameObject UI(string name, Transform parent, bool active = true)
        {
            // Created with a RectTransform from the start, as UI elements need; passing active
            // false builds the element hidden, and it stays inactive until something activates it.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static Text Text(Transform parent, string name, string text = "")
        {
            return Add<Text>(UI(name, parent), t => t.text = text);
        }

        public static Image Image(Transform parent, string name, string sprite = null)
        {
            // A null sprite name leaves the Image without a sprite; any other name gets a fresh
            // placeholder Sprite carrying that name.
            return Add<Image>(UI(name, parent), i => i.sprite = sprite == null ? null : Sprite(sprite));
        }

        public static Slider Slider(Transform parent, string name)
        {
            return Add<Slider>(UI(name, parent));
        }

        public static Button Button(Transform parent, string name, UnityAction onClick = null, string label = null)
        {
            var go = UI(name, parent);
            Add<Image>(go);
            var b = Add<Button>(go);
            if (onClick != null) b.onClick.AddListener(onClick);
            // The label becomes a child object named Text under the button, built by the Text
            // helper above.
            if (label != null) Text(go.transform, "Text", label);
            return b;
        }

        /// <summary>A CSV the project ships in src/Localization, as the TextAsset named after it.</summary>
        public static TextAsset Csv(string language)
        {
            // Looks beside the running program's base directory, so language en reads
            // Localization/en.csv there; File.ReadAllText throws if the file is absent, and the
            // asset takes the language as its name.
            string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Localization", language + ".csv");
            return new TextAsset(System.IO.File.ReadAllText(path)) { name = language };
        }

        /// <summary>A private [SerializeField] field, as the inspector sets it.</summary>
        public static void Set(object target, string field, object value)
        {
            // Searches the runtime type, so a private field declared on a base class is not found;
            // an unknown name makes GetField return null and SetValue then throws
            // NullReferenceException.
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }

        public static Sprite Sprite(string name) { return new Sprite { name = name }; }
        public static Mesh Mesh(string name) { return new Mesh { name = name }; }
        /// <summary>
        /// Mono at 44100 samples per second, so the default 0.5 seconds gives 22050 samples; any
        /// fraction of a sample is dropped by the int cast.
        /// </summary>
        public static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
        {
            return Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; });
        }

        public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
        {
            return Add<SphereCollider>(go, s => { s.radius = radius; s.isTrigger = trigger; });
        }
    }
}
