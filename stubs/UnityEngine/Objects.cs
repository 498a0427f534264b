// A stand-in for the Unity engine, not Unity itself: objects, components and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        public string name;

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects can be destroyed here: a component passed in throws
            // InvalidCastException, while Unity's Destroy also removes a single component.
            GameObject target = (GameObject)obj;
            Engine.Schedule(target, null, t, () => Engine.Remove(target));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.fresh.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnDisable or OnEnable to the object's
            // behaviours.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Advance(new Engine.Job { owner = this, routine = routine });
        }

        public void StartCoroutine(string methodName)
        {
            Engine.Advance(new Engine.Job { owner = this, name = methodName, routine = (IEnumerator)Engine.Send(this, methodName) });
        }

        public void StopCoroutine(string methodName)
        {
            Engine.jobs.RemoveAll(j => j.owner == this && j.name == methodName && j.routine != null);
        }

        public void StopAllCoroutines()
        {
            Engine.jobs.RemoveAll(j => j.owner == this && j.routine != null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.jobs.RemoveAll(j => j.owner == this && j.name == methodName && j.routine == null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(gameObject, this, time, () => Engine.Send(this, methodName)).name = methodName;
        }
    }
}
