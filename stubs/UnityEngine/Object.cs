// Stand-in for the Unity engine's object model (no Unity here): objects, components and the
// cloning of prefabs, with only the members that the scripts, the example and the other
// stand-ins use. The player loop that drives them is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate clones a hierarchy in two passes: CloneTree builds bare copies and maps each
    /// original object, transform and component to its copy, then public and [SerializeField]
    /// fields are copied through Remap, which redirects mapped references. Remove takes an object
    /// and its children out of Engine.scene with OnDestroy calls.
    /// </summary>
    public class Object
    {
        private string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            var clone = CloneTree(root, map);
            clone.name = root.name + "(Clone)";
            // Fields are copied once every part exists, so references into the original's own
            // hierarchy can point at the clone's parts; Awake comes after all of them.
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            foreach (var part in map.Values.OfType<Component>().ToList())
                Engine.Call(part, "Awake");
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            var t = (clone as GameObject ?? ((Component)(object)clone).gameObject).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Skip(1))
                map[c] = clone.Attach((Component)System.Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in original.transform)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out var mapped)) return mapped;
            if (!(value is IList list)) return value;
            // Arrays and lists are serialised by value: each clone gets its own.
            var copy = value is System.Array array
                ? (IList)System.Array.CreateInstance(array.GetType().GetElementType(), array.Length)
                : (IList)System.Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
                if (copy.IsFixedSize) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Takes the GameObject out of the scene, at once or after delay seconds.</summary>
        public static void Destroy(Object obj, float delay)
        {
            // Only a GameObject can be destroyed in this stub, since a component fails this cast
            // where Unity removes just that component; with no delay the object also leaves the
            // scene at once, while Unity defers destruction to the end of the frame.
            var go = (GameObject)obj;
            if (delay > 0) Engine.Later(delay, () => Destroy(go));
            else if (go.inScene) go.Remove();
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.scene.SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        /// <summary>A scene object, or a prefab asset while Engine.Load builds a scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            inScene = !Engine.building;
            if (inScene) Engine.scene.Add(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            if (inScene) Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Children are searched depth first before this object's own components, unlike Unity,
        /// which checks the object itself first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return GetComponent<T>();
        }

        /// <summary>Calls the method on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList()) Engine.Call(c, methodName, value);
        }

        internal void Remove()
        {
            inScene = false;
            Engine.scene.Remove(this);
            foreach (Transform child in transform.ToList()) child.gameObject.Remove();
            foreach (var c in components) Engine.Call(c, "OnDestroy");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.stopped = true;
        public static void print(object message) => Debug.Log(message);
    }

    public class Collider2D : Behaviour { }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class TooltipAttribute : System.Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
