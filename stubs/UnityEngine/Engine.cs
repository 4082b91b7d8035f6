// Stands in for Unity's engine API: the scene, its objects and components, the frame loop and
// coroutines, with only the members that this project calls. Positions are world positions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

// What the engine does and a program drives: one RunFrame call is one frame.
public static class Engine
{
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static List<GameObject> scene = new List<GameObject>();
    internal static List<Routine> routines = new List<Routine>();
    internal static List<GameObject> doomed = new List<GameObject>();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    internal static float time;
    internal static int frame;

    public static void Restart()
    {
        scene.Clear();
        routines.Clear();
        doomed.Clear();
    }

    // Takes an object and its children out of the scene, to be kept as a prefab.
    public static GameObject Prefab(GameObject root)
    {
        Leave(root, false);
        return root;
    }

    // Start where not yet called and Update on each active object, then the coroutines that are
    // due; at the end destroyed objects leave and a requested scene loads.
    public static void RunFrame(float seconds)
    {
        frame++;
        time += seconds;
        Time.deltaTime = seconds;
        foreach (GameObject o in scene.ToArray())
        {
            foreach (Component c in o.components.ToArray())
            {
                // Only Start and Update are called, and only on MonoBehaviours; Unity also calls
                // Awake, OnEnable, LateUpdate and the rest.
                if (c is MonoBehaviour b && o.activeInHierarchy)
                {
                    if (started.Add(b))
                    {
                        b.Call("Start");
                    }
                    b.Call("Update");
                }
            }
        }
        foreach (Routine r in routines.ToArray())
        {
            if (r.frame < frame && time >= r.at && routines.Contains(r))
            {
                r.Step();
            }
        }
        foreach (GameObject o in doomed)
        {
            Leave(o, true);
        }
        doomed.Clear();
        SceneManagement.SceneManager.Switch();
    }

    internal static void Stop(GameObject o)
    {
        routines.RemoveAll(r => r.owner == o);
    }

    static void Leave(GameObject o, bool destroy)
    {
        scene.Remove(o);
        if (destroy)
        {
            Stop(o);
            o.SendMessage("OnDestroy");
        }
        foreach (Transform child in o.transform.children)
        {
            Leave(child.gameObject, destroy);
        }
    }
}

internal class Routine
{
    internal IEnumerator steps;
    internal GameObject owner;
    internal float at;
    internal int frame;

    internal void Step()
    {
        if (!steps.MoveNext())
        {
            Engine.routines.Remove(this);
        }
        frame = Engine.frame;
        at = Engine.time + (steps.Current is WaitForSeconds w ? w.seconds : 0);
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class Object
{
    public string name;

    // Fields that point at parts of the original point at the copy's matching parts.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        Dictionary<object, object> copies = new Dictionary<object, object>();
        GameObject copy = original.Copy(null, copies);
        copy.name += "(Clone)";
        foreach (object part in copies.Values)
        {
            for (System.Type t = part.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Engine.Any | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(part) is object value && copies.TryGetValue(value, out object mapped))
                    {
                        f.SetValue(part, mapped);
                    }
                }
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        // Takes only a GameObject, where Unity's Destroy also takes components; as in Unity, the
        // object goes after the frame's updates.
        Engine.doomed.Add(obj);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform = new Transform();
    internal List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform.gameObject = this;
        Engine.scene.Add(this);
    }

    public bool activeSelf => active;

    internal bool activeInHierarchy => active && (transform.parent?.gameObject.activeInHierarchy ?? true);

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T();
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T GetComponent<T>()
    {
        return (T)(object)components.Find(c => c is T);
    }

    public bool CompareTag(string tag)
    {
        return this.tag == tag;
    }

    public void SetActive(bool value)
    {
        if (active != value)
        {
            active = value;
            if (!value)
            {
                Engine.Stop(this);
            }
            foreach (AudioSource a in components.FindAll(c => c is AudioSource))
            {
                a.isPlaying = value && a.playOnAwake;
            }
        }
    }

    public void SendMessage(string methodName, params object[] value)
    {
        foreach (Component c in components.ToArray())
        {
            // A message that no component takes is silently ignored here, while Unity's
            // SendMessage logs an error by default.
            c.GetType().GetMethod(methodName, Engine.Any)?.Invoke(c, value);
        }
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        // An undefined tag gives an empty array here, while Unity throws.
        return Engine.scene.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
        return Engine.scene.Find(o => o.tag == tag && o.activeInHierarchy);
    }

    internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
    {
        GameObject copy = new GameObject(name) { tag = tag, active = active };
        copy.transform.localScale = transform.localScale;
        copy.transform.parent = parent;
        copies[this] = copy;
        copies[transform] = copy.transform;
        foreach (Component c in components)
        {
            copies[c] = c.Clone();
            copy.components.Add((Component)copies[c]);
        }
        foreach (Transform child in transform.children)
        {
            // Children's positions and rotations are not copied and stay at their defaults, and
            // components are shallow copies that share lists and arrays with the original; Unity's
            // Instantiate keeps children's relative placement and copies serialized arrays.
            child.gameObject.Copy(copy.transform, copies);
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    internal Component Clone()
    {
        return (Component)MemberwiseClone();
    }
}

public class Transform : Component
{
    /// <summary>
    /// Setting a parent's position does not move its children here, unlike Unity.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public int childCount => children.Count;

    public Transform GetChild(int index)
    {
        return children[index];
    }
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine)
    {
        Routine r = new Routine { steps = routine, owner = gameObject };
        Engine.routines.Add(r);
        r.Step();
    }

    public static void print(object message)
    {
        Debug.Log(message);
    }

    internal void Call(string method)
    {
        GetType().GetMethod(method, Engine.Any)?.Invoke(this, null);
    }
}
