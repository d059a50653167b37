// A stand-in for the Unity engine's scene objects, not the engine: only what the scripts and examples/Play call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = Clone(original, null);
        clone.name = original.name + "(Clone)";
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    static GameObject Clone(GameObject original, Transform parent)
    {
        var clone = new GameObject(original.name) { tag = original.tag };
        clone.SetActive(original.activeSelf);
        clone.transform.parent = parent;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localRotation = original.transform.localRotation;
        foreach (Component c in original.components)
            clone.components.Add(c.CopyTo(clone));
        foreach (Transform child in original.transform.children)
            Clone(child.gameObject, clone.transform);
        return clone;
    }

    /// <summary>
    /// Removes the object from the scene list at once and leaves the reference non-null, unlike
    /// Unity, which destroys at the end of the frame and makes the object compare equal to null.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        SceneManager.objects.Remove(obj);
        foreach (Transform child in obj.transform.children)
            Destroy(child.gameObject);
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    bool active = true;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        SceneManager.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives null here,
    /// unlike Unity.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // reaches private methods too, on every script of this object
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
        {
            MethodInfo m = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    // setting it keeps the world position and rotation, as the engine does
    public Transform parent
    {
        get => parentTransform;
        set
        {
            (Vector3 p, Quaternion r) = (position, rotation);
            parentTransform?.children.Remove(this);
            (parentTransform = value)?.children.Add(this);
            (position, rotation) = (p, r);
        }
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    // in the object's own space
    public void Translate(Vector3 translation) => position += rotation * translation;
}
