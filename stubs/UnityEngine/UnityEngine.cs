// Stands in for the Unity engine: the types and members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public enum KeyCode { None, Escape, Keypad1, Keypad3, Keypad7, Keypad9 }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add((GameObject)obj);
        }

        /// <summary>
        /// A component passed here throws on the cast, whereas Unity keeps that component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        // A live copy of a prefab: its components and their field values, with the references
        // to the prefab's own components pointed at the copy's.
        public static T Instantiate<T>(T original) where T : Object
        {
            var prefab = original as GameObject;
            var copy = new GameObject { tag = prefab.tag, activeSelf = prefab.activeSelf };
            copy.transform.position = prefab.transform.position;
            copy.transform.eulerAngles = prefab.transform.eulerAngles;
            // Only this object's own components are copied, not child objects, unlike Unity, which
            // clones the whole hierarchy.
            copy.components = prefab.components.Select(c => c.Copy(copy)).ToList();
            foreach (var c in copy.components)
            {
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int i = prefab.components.IndexOf(f.GetValue(c) as Component);
                    if (i >= 0)
                    {
                        f.SetValue(c, copy.components[i]);
                    }
                }
            }
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();
        internal bool kept;

        /// <summary>
        /// The tag starts as null here, whereas Unity gives a new GameObject the tag "Untagged".
        /// </summary>
        public GameObject()
        {
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable message is sent, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal int stage;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal GameObject rest;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // There is no sound device: playing does nothing.
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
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

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static KeyCode key;

        public static bool GetKeyDown(KeyCode code)
        {
            return code == key;
        }

        public static bool GetKeyDown(string name)
        {
            return Enum.TryParse(name, true, out KeyCode code) && code == key;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.scene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
