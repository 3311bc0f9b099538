// A plain stand-in for the Unity engine: only what src/ calls, plus what the host needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield; the frames resume it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>
        /// A child stands at its parent's position plus its local offset scaled by the parent's
        /// localScale, so an x scale of -1 mirrors it.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                    return localPosition;
                Vector3 origin = parentTransform.position;
                Vector3 scale = parentTransform.localScale;
                return new Vector3(origin.x + localPosition.x * scale.x, origin.y + localPosition.y * scale.y,
                    origin.z + localPosition.z * scale.z);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position;
                Vector3 scale = parentTransform.localScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        /// <summary>
        /// Host side: setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keep = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = keep;
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(child => child.gameObject.name == name);
        }
    }

    /// <summary>
    /// Keeps the parameters that were set; no animation plays.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, float> parameters;

        public void SetFloat(string name, float value)
        {
            // Made on first use, so a copy made by Instantiate never shares its prefab's.
            if (parameters == null)
                parameters = new Dictionary<string, float>();
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            SetFloat(name, value ? 1 : 0);
        }

        public void SetTrigger(string name)
        {
            SetBool(name, true);
        }

        public float GetFloat(string name)
        {
            float value = 0;
            if (parameters != null)
                parameters.TryGetValue(name, out value);
            return value;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The Camera of the active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// The editor's menu is not rebuilt.
    /// </summary>
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
