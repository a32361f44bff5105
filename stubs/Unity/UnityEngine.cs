// Stand-in for Unity's UnityEngine core: objects, components, the transform hierarchy, Instantiate and Destroy,
// and a player loop that the host steps by hand. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

public class Object
{
    private string _name = string.Empty;

    internal bool Destroyed { get; set; }

    public virtual string name
    {
        get => _name;
        set => _name = value;
    }

    // Unity's equality: a destroyed object equals null.
    public static bool operator ==(Object left, Object right)
    {
        bool leftNull = left is null || left.Destroyed;
        bool rightNull = right is null || right.Destroyed;
        return leftNull || rightNull ? leftNull && rightNull : ReferenceEquals(left, right);
    }

    public static bool operator !=(Object left, Object right) => !(left == right);

    /// <summary>
    /// Reference equality here, so a destroyed object is not Equal to null; Unity's Equals applies
    /// the same destroyed-is-null rule as ==.
    /// </summary>
    public override bool Equals(object other) => ReferenceEquals(this, other);

    public override int GetHashCode() => base.GetHashCode();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clones = new Dictionary<Object, Object>();
        GameObject copy = CopyHierarchy(original, clones);
        copy.name = original.name + "(Clone)";
        copy.transform.localPosition = position;
        copy.transform.localRotation = rotation;
        foreach (KeyValuePair<Object, Object> pair in clones)
        {
            if (pair.Key is Component source && !(source is Transform))
            {
                CopySerializedFields(source, pair.Value, source.GetType(), clones);
            }
        }

        foreach (MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // Awake goes to every behaviour in the copy, inactive ones too; Unity awakes only
            // behaviours on objects active in the hierarchy.
            behaviour.Send("Awake");
        }
        return copy;
    }

    /// <summary>
    /// Destroys at once; Unity's Destroy waits until the end of the current frame.
    /// </summary>
    public static void Destroy(Object obj) => DestroyImmediate(obj);

    public static void DestroyImmediate(Object obj)
    {
        if (obj is GameObject gameObject && gameObject != null)
        {
            gameObject.DestroyHierarchy();
        }
        else if (obj is Component component && component != null)
        {
            component.gameObject.RemoveComponent(component);
        }
    }

    private static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> clones)
    {
        var copy = new GameObject(original.name) { layer = original.layer };
        copy.SetActive(original.activeSelf);
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        clones[original] = copy;
        clones[original.transform] = copy.transform;
        foreach (Component component in original.Components.Where(component => !(component is Transform)))
        {
            clones[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
        }

        foreach (Transform child in original.transform)
        {
            CopyHierarchy(child.gameObject, clones).transform.SetParent(copy.transform);
        }
        return copy;
    }

    // Unity copies public and [SerializeField] fields; references into the copied hierarchy point at the copy.
    private static void CopySerializedFields(object source, object target, Type type, Dictionary<Object, Object> clones)
    {
        for (; type != null && type != typeof(MonoBehaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (FieldInfo field in type.GetFields(flags))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                if (serialized && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly &&
                    TryCopyValue(field.GetValue(source), clones, out object value))
                {
                    field.SetValue(target, value);
                }
            }
        }
    }

    private static bool TryCopyValue(object value, Dictionary<Object, Object> clones, out object copy)
    {
        copy = value;
        switch (value)
        {
            case null:
            case string:
                return true;
            case Object unityObject:
                copy = clones.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
                return true;
            case Delegate:
                return false;
            case Array array:
                Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    TryCopyValue(array.GetValue(i), clones, out object element);
                    arrayCopy.SetValue(element, i);
                }
                copy = arrayCopy;
                return true;
            case IList list when value.GetType().IsGenericType:
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    TryCopyValue(item, clones, out object element);
                    listCopy.Add(element);
                }
                copy = listCopy;
                return true;
        }

        Type type = value.GetType();
        if (type.IsValueType)
        {
            return true;
        }

        if (!type.IsDefined(typeof(SerializableAttribute), false))
        {
            return false;
        }

        copy = Activator.CreateInstance(type, true);
        CopySerializedFields(value, copy, type, clones);
        return true;
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> Live = new List<GameObject>();
    internal readonly List<Component> Components = new List<Component>();
    private bool _active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Attach(new Transform());
        Live.Add(this);
    }

    public Transform transform { get; }

    public int layer { get; set; }

    public bool activeSelf => _active;

    public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only the flag changes; Unity also calls OnEnable or OnDisable, and Awake on behaviours not
    /// yet awoken.
    /// </summary>
    public void SetActive(bool value) => _active = value;

    // Unity's GameObject.Find: the first active object of that name.
    public static GameObject Find(string name) => Live.FirstOrDefault(gameObject => gameObject.activeInHierarchy && gameObject.name == name);

    public T AddComponent<T>() where T : Component
    {
        // Awake runs at once here, even on an inactive object; Unity holds it back until the
        // object becomes active.
        var component = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
        (component as MonoBehaviour)?.Send("Awake");
        return component;
    }

    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var found = new List<T>();
        Collect(found, includeInactive);
        return found.ToArray();
    }

    public T GetComponentInParent<T>()
    {
        for (Transform current = transform; current != null; current = current.parent)
        {
            T component = current.gameObject.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return default;
    }

    internal Component Attach(Component component)
    {
        component.gameObject = this;
        Components.Add(component);
        return component;
    }

    internal void RemoveComponent(Component component)
    {
        (component as MonoBehaviour)?.Send("OnDestroy");
        Components.Remove(component);
        component.Destroyed = true;
    }

    internal void DestroyHierarchy()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.DestroyHierarchy();
        }

        foreach (Component component in Components.ToArray())
        {
            RemoveComponent(component);
        }
        transform.SetParent(null);
        Live.Remove(this);
        Destroyed = true;
    }

    private void Collect<T>(List<T> found, bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy)
        {
            return;
        }

        found.AddRange(Components.OfType<T>());
        foreach (Transform child in transform)
        {
            child.gameObject.Collect(found, includeInactive);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
}

public class MonoBehaviour : Component
{
    internal bool Started { get; set; }

    // Unity calls Awake, Start, Update and OnDestroy by name, private or not.
    internal void Send(string message)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(message, flags, Type.EmptyTypes);
            if (method != null)
            {
                // An exception from a message propagates to the caller, e.g. out of Engine.Step or
                // AddComponent; Unity logs it and carries on with the other behaviours.
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
    }
}

public sealed class Transform : Component, IEnumerable
{
    private readonly List<Transform> _children = new List<Transform>();

    public Transform parent { get; private set; }

    public Vector3 localPosition { get; set; }

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 localEulerAngles => localRotation.eulerAngles;

    public Vector3 position
    {
        // No scale exists here; Unity's position also applies the parents' scale.
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
    }

    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

    public Vector3 forward => rotation * Vector3.forward;

    /// <summary>
    /// The local position is kept, so the world position moves; Unity's SetParent(parent) keeps the
    /// world position and adjusts the local one.
    /// </summary>
    public void SetParent(Transform newParent)
    {
        parent?._children.Remove(this);
        parent = newParent;
        newParent?._children.Add(this);
    }

    // Unity's Transform.Find: a child by name, or by a path of names separated by '/'.
    public Transform Find(string path)
    {
        Transform current = this;
        foreach (string part in path.Split('/'))
        {
            current = current?._children.FirstOrDefault(child => child.name == part);
        }
        return current;
    }

    public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

    public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public enum KeyCode
{
    Escape = 27
}

public static class Input
{
    internal static KeyCode[] KeysDown = Array.Empty<KeyCode>();

    public static bool GetKeyDown(KeyCode key) => Array.IndexOf(KeysDown, key) >= 0;
}

// Unity's player loop, stepped by the host: Start before a behaviour's first Update, then Update, for active live objects.
public static class Engine
{
    public static void Step(float deltaTime, params KeyCode[] keysDown)
    {
        Time.deltaTime = deltaTime;
        Input.KeysDown = keysDown;
        List<MonoBehaviour> behaviours = GameObject.Live.Where(gameObject => gameObject.activeInHierarchy)
            .SelectMany(gameObject => gameObject.Components.OfType<MonoBehaviour>())
            .ToList();
        // With no enabled flag, every behaviour on an active object gets Start and Update; Unity
        // skips disabled ones.
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.Started))
        {
            behaviour.Started = true;
            behaviour.Send("Start");
        }

        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (behaviour != null && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Send("Update");
            }
        }
        Input.KeysDown = Array.Empty<KeyCode>();
    }

    // Unloading the scene: every object is destroyed.
    public static void Unload()
    {
        foreach (GameObject gameObject in GameObject.Live.Where(gameObject => gameObject.transform.parent == null).ToList())
        {
            Object.Destroy(gameObject);
        }
    }
}
