// Stand-in for the Unity engine, which does not run here: the player loop that Unity hides, for the example and the tests to play frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(IEnumerator routine, int frame, double resumeAt)> routines = new List<(IEnumerator, int, double)>();
        private static int frame;

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.clock += deltaTime;
            SceneManager.FinishLoading();
            foreach (AudioSource source in objects.SelectMany(found => found.components).OfType<AudioSource>().Where(source => source.isPlaying))
            {
                source.Advance(deltaTime);
            }
            // Only Start and Update are sent, unlike Unity, which also calls Awake, OnEnable and
            // LateUpdate on scripts that define them.
            List<Component> components = objects.SelectMany(found => found.components).Where(component => !(component is Behaviour behaviour) || behaviour.enabled).ToList();
            foreach (Component component in components.Where(component => !component.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (Component component in components)
            {
                Call(component, "Update");
            }
            foreach ((IEnumerator routine, int frame, double resumeAt) waiting in routines.ToList())
            {
                if (waiting.frame < frame && Time.clock >= waiting.resumeAt)
                {
                    routines.Remove(waiting);
                    Resume(waiting.routine);
                }
            }
            Input.keysDown.Clear();
        }

        // A new run, as a new start of the program would give; the build list stays.
        public static void Reset()
        {
            Unload();
            Time.clock = 0;
            Time.deltaTime = 0;
            Input.axes.Clear();
            Input.keysDown.Clear();
            SceneManager.loading = null;
        }

        internal static void Unload()
        {
            objects.Clear();
            routines.Clear();
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A WaitForSecondsRealtime counts the stepped clock here, not the wall clock as in
                // Unity.
                routines.Add((routine, frame, routine.Current is WaitForSecondsRealtime wait ? Time.clock + wait.seconds : Time.clock));
            }
        }

        private static void Call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)?.Invoke(component, null);
        }
    }
}
