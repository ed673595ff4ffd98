// Stands in for the Unity engine's player: the frame loop that the host drives, scene loading,
// coroutines and a small physics step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static int scene = -1;
        static Action[] scenes;
        static float now;
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
        static readonly string[] steps = { "Awake", "Start", "Update" };

        // The host's scene list, as in the build settings; scene 0 is built at once.
        public static void Start(params Action[] sceneList)
        {
            scenes = sceneList;
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            contacts.Clear();
            quit = false;
            Time.timeScale = 1;
            scenes[0]();
        }

        public static void Frame(float frameTime, KeyCode key = KeyCode.None)
        {
            Input.key = key;
            Time.deltaTime = frameTime * Time.timeScale;
            now += Time.deltaTime;
            // Behaviours are collected once per frame, so one added during a frame gets Awake only
            // on the next one; Unity calls Awake at once when AddComponent or Instantiate makes an
            // active object.
            var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            for (int s = 0; s < steps.Length; s++)
            {
                foreach (var b in behaviours)
                {
                    if (b.gameObject.activeInHierarchy && (s == 2 || b.stage == s))
                    {
                        b.stage = s + 1;
                        Call(b, steps[s], null);
                    }
                }
            }
            foreach (var r in routines.ToList())
            {
                bool alive = objects.Contains(r.owner.gameObject);
                if (!alive || now >= r.at)
                {
                    routines.Remove(r);
                    if (alive)
                    {
                        Resume(r.owner, r.routine);
                    }
                }
            }
            Step(Time.deltaTime);
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (scene >= 0)
            {
                objects.RemoveAll(g => !g.kept);
                contacts.Clear();
                int next = scene;
                scene = -1;
                scenes[next]();
            }
            Input.key = KeyCode.None;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // Every yielded value is read as a WaitForSeconds. A yield return null, which Unity
            // takes as a one-frame wait, throws here.
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, now + ((WaitForSeconds)routine.Current).seconds));
            }
        }

        // Bodies fall, move by their velocity and land on solids that do not fall themselves
        // (tiles, elevators); then each body meets the bodies and trigger boxes that it touches.
        static void Step(float dt)
        {
            var live = objects.Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null).ToList();
            var bodies = live.Where(g => g.GetComponent<Rigidbody>() is Rigidbody rb && !rb.isKinematic).ToList();
            foreach (var g in bodies)
            {
                var rb = g.GetComponent<Rigidbody>();
                if (rb.rest != null && rb.velocity.y <= 0)
                {
                    g.transform.position = rb.rest.transform.position;
                    continue;
                }
                rb.rest = null;
                if (rb.useGravity)
                {
                    rb.velocity.y -= 9.81f * dt;
                }
                var from = g.transform.position;
                var to = from + rb.velocity * dt;
                foreach (var solid in live)
                {
                    var p = solid.transform.position;
                    bool falls = solid.GetComponent<Rigidbody>()?.useGravity ?? false;
                    if (solid != g && !falls && !solid.GetComponent<Collider>().isTrigger && from.y >= p.y && to.y < p.y
                        && Math.Abs(to.x - p.x) <= 0.5f && Math.Abs(to.z - p.z) <= 0.5f)
                    {
                        to = p;
                        rb.velocity = new Vector3();
                        rb.rest = solid;
                        break;
                    }
                }
                g.transform.position = to;
                if (rb.rest != null)
                {
                    Meet(g, rb.rest);
                }
            }
            foreach (var g in bodies)
            {
                foreach (var other in live)
                {
                    if (other != g && (bodies.Contains(other) || other.GetComponent<Collider>().isTrigger) && Touch(g, other))
                    {
                        Meet(g, other);
                    }
                }
            }
            contacts.RemoveWhere(c => !Touch(c.Item1, c.Item2));
        }

        static bool Touch(GameObject a, GameObject b)
        {
            Vector3 p = a.transform.position, q = b.transform.position, size = b.GetComponent<Collider>().size;
            return Math.Abs(p.x - q.x) <= size.x / 2 && Math.Abs(p.y - q.y) <= size.y / 2 && Math.Abs(p.z - q.z) <= size.z / 2;
        }

        static void Meet(GameObject a, GameObject b)
        {
            // Each pair gets one Enter message until they stop touching. Unity also sends Stay and
            // Exit messages, which never come here.
            if (contacts.Contains((b, a)) || !contacts.Add((a, b)))
            {
                return;
            }
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca.isTrigger || cb.isTrigger)
            {
                Send(a, "OnTriggerEnter", cb);
                Send(b, "OnTriggerEnter", ca);
            }
            else
            {
                Send(a, "OnCollisionEnter", new Collision { gameObject = b });
                Send(b, "OnCollisionEnter", new Collision { gameObject = a });
            }
        }

        static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, message, arg);
            }
        }

        // The scripts' message methods are private: they are called by name, as Unity does.
        static void Call(MonoBehaviour b, string message, object arg)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
        }
    }
}
