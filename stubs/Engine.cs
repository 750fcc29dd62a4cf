// Engine stand-in: only what src/Destination.cs and the example call.
global using Vector3 = System.Numerics.Vector3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Time
{
    public static float time;
    // Invokes and coroutine steps to come; name is null for a coroutine.
    internal static List<(float due, MonoBehaviour owner, string name, Action run)> pending = new();

    // The frame loop: runs, in time order, what falls due.
    public static void Step(float seconds)
    {
        float end = time + seconds;
        while (pending.Any(t => t.due <= end))
        {
            var next = pending.OrderBy(t => t.due).First();
            pending.Remove(next);
            time = next.due;
            next.run();
        }
        time = end;
    }
}

public class WaitForSeconds(float seconds)
{
    public readonly float seconds = seconds;
}

public class GameObject
{
    static readonly List<GameObject> scene = new();
    readonly List<Component> components = new();
    public string name, tag;
    public bool activeSelf = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    // As a scene load: forgets all objects, invokes and coroutines.
    public static void NewScene()
    {
        scene.Clear();
        Time.pending.Clear();
        Time.time = 0;
    }

    public static GameObject Find(string name) => scene.Find(o => o.activeSelf && o.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => scene.Find(o => o.activeSelf && o.tag == tag);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Deactivating sends no OnDisable in this stub, unlike Unity, which calls OnDisable on the
    /// object's behaviours.
    /// </summary>
    public void SetActive(bool value)
    {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        if (enabling)
        {
            SendMessage("OnEnable");
        }
        if (!value)
        {
            Time.pending.RemoveAll(t => t.name == null && t.owner.gameObject == this);
        }
    }

    /// <summary>
    /// A message that no component has a method for is ignored here, whereas Unity's default
    /// SendMessage logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in components)
        {
            component.Call(methodName, value == null ? null : new[] { value });
        }
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal void Call(string methodName, object[] arguments) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, arguments);
}

public class Transform : Component
{
    readonly List<Transform> children = new();
    Transform parentTransform;
    public Vector3 position;

    public int childCount => children.Count;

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

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Empty in this stub, so the transform is not turned, unlike Unity's LookAt.
    /// </summary>
    public void LookAt(Transform target)
    {
    }
}

public class MonoBehaviour : Component
{
    public bool enabled = true;

    public void InvokeRepeating(string methodName, float delay, float rate)
    {
        Time.pending.Add((Time.time + delay, this, methodName, () =>
        {
            // Queued first, so that CancelInvoke in the method stops it.
            InvokeRepeating(methodName, rate, rate);
            Call(methodName, null);
        }));
    }

    // With no name, stops all of this behaviour's invokes.
    public void CancelInvoke(string methodName = null) =>
        Time.pending.RemoveAll(t => t.owner == this && t.name != null && (methodName == null || t.name == methodName));

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            // Only WaitForSeconds may be yielded here; yielding null or another instruction
            // throws, unlike Unity, which waits a frame or as the instruction says.
            var wait = (WaitForSeconds)routine.Current;
            Time.pending.Add((Time.time + wait.seconds, this, null, () => StartCoroutine(routine)));
        }
    }
}

public class Collider : Component
{
}

public class Rigidbody : Component
{
    public bool isKinematic;
}

public class AudioSource : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;
}

public class ParticleSystem : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;
}

public class Animation : Component
{
    public string clip;

    public void Play(string animation) => clip = animation;
}

public class NavMeshAgent : Component
{
    public Vector3 destination;

    public void SetDestination(Vector3 target) => destination = target;
}
