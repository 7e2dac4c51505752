// The example's scene builders: the objects the scripts look up, built in code as a Unity scene would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Small helpers to build objects inactive, set their inspector fields, then activate them.</summary>
    public static class Build
    {
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>A scene root, inactive until Activate().</summary>
        public static GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        /// <summary>Activates the roots built since the last call, in order (Awake and OnEnable run then).</summary>
        public static void Activate()
        {
            foreach (var go in roots) if (go) go.SetActive(true);
            roots.Clear();
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        public static Text Text(GameObject parent, string name, string text = "")
        {
            var t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        public static Button Button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick = null)
        {
            var go = Child(parent, name);
            go.AddComponent<Image>();
            var b = go.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>A prefab: built inactive under no scene, then registered as Resources/path.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            go.SetActive(false);
            build(go);
            Resources.Register(path, go);
            return go;
        }

        /// <summary>Text of every active Text, TMP text and button label under an object, in order.</summary>
        public static string Texts(GameObject root)
        {
            var all = new List<string>();
            foreach (var t in root.GetComponentsInChildren<Text>()) if (t.text != "") all.Add(t.text);
            foreach (var t in root.GetComponentsInChildren<TMPro.TMP_Text>()) if (t.text != "") all.Add(t.text);
            return string.Join(" | ", all);
        }
    }
}
