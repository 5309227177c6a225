// Stand-in for the Unity engine, which can't run here: the members the game calls, and Engine's frames, taps and screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool dead;
        internal virtual bool Dead => dead;
        static bool IsNull(Object o) => o is null || o.Dead;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// This marks the object dead and unparents a GameObject at once; Unity destroys after the
        /// current Update loop and removes a destroyed component, whereas here GetComponent still
        /// finds it.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.dead = true;
            if (o is GameObject g) g.transform.SetParent(null);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent)
        {
            var g = prefab.build();
            g.transform.SetParent(parent);
            return g;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Every object gets a RectTransform here, while in Unity a new GameObject gets a plain
        /// Transform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
        }

        // Stops the object's coroutines, as the engine does.
        public void SetActive(bool value)
        {
            // Unity also calls OnEnable or OnDisable here; this stub calls neither.
            activeSelf = value;
            if (!value) foreach (var b in components.OfType<MonoBehaviour>()) b.routines.Clear();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                MonoBehaviour.all.Add(b);
                b.Call("Awake");
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => dead || gameObject.dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void SetAsLastSibling() => SetParent(parent);

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) t = t?.children.Find(c => c.gameObject.name == n);
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal List<IEnumerator> routines = new List<IEnumerator>();

        /// <summary>
        /// Only non-public methods are found, so a public Awake or Update never runs, unlike in
        /// Unity.
        /// </summary>
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>
        /// A yielded value is ignored, so each later step waits one frame; Unity honours values
        /// such as WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add(routine);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => default;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Resources
    {
        // A prefab holds the recipe of its tree; Instantiate builds each copy.
        public static T Load<T>(string path) where T : Object => new GameObject(path) { build = () => Build(path) } as T;

        static GameObject Build(string path)
        {
            // A copy is named after the path without its folder, where Unity adds (Clone). An
            // unknown path builds null, so Instantiate throws, while Unity's Resources.Load gives
            // null.
            var root = new GameObject(path.Substring(8));
            switch (path)
            {
                case "Prefabs/TipsNode":
                    root.AddComponent<TipsNode>();
                    Node(root, "window/msgWin/port/Content/msg").AddComponent<Text>();
                    foreach (var b in new[] { "yesBtn", "noBtn", "confirmBtn" }) Node(root, "window/" + b).AddComponent<Button>();
                    Node(root, "window/itemList/view/con");
                    var input = Node(root, "window/input").AddComponent<InputField>();
                    input.placeholder = Node(root, "window/input/placeholder").AddComponent<Text>();
                    Node(root, "loading/msg").AddComponent<Text>();
                    Node(root, "bg");
                    return root;
                case "Prefabs/ItemSlot":
                    root.AddComponent<ItemSlot>();
                    Node(root, "count").AddComponent<Text>();
                    Node(root, "name").AddComponent<Text>();
                    Node(root, "check");
                    return root;
                case "Prefabs/FlyTips":
                    root.AddComponent<Text>();
                    return root;
            }
            return null;
        }

        // The node at path under root, made with its missing parents.
        static GameObject Node(GameObject root, string path)
        {
            var t = root.transform;
            foreach (var n in path.Split('/'))
            {
                var c = t.Find(n) ?? new GameObject(n).transform;
                c.SetParent(t);
                t = c;
            }
            return t.gameObject;
        }
    }

    public static class Engine
    {
        // One frame of the given length: Update on each active behaviour, then a step of its coroutines.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            foreach (var b in MonoBehaviour.all.ToArray())
            {
                if (!b.gameObject.activeInHierarchy) continue;
                b.Call("Update");
                foreach (var r in b.routines.ToArray()) if (!r.MoveNext()) b.routines.Remove(r);
            }
        }

        // A tap reaches only a node that is shown.
        public static void Click(Transform t)
        {
            if (t.gameObject.activeInHierarchy) t.GetComponent<Button>()?.onClick.Invoke();
        }

        // The shown part of a tree, one node a line, with its text.
        public static string Render(Transform t, string indent = "")
        {
            if (!t.gameObject.activeSelf) return "";
            var text = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text;
            var s = indent + t.gameObject.name + (text == null ? "" : ": " + text) + "\n";
            foreach (Transform c in t) s += Render(c, indent + "  ");
            return s;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public Graphic placeholder;
    }
}
