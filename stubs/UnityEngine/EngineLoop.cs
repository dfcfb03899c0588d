// Stand-in for the Unity engine's frame loop, which the host (example/, tests/) drives: one call
// plays one frame, another drops every object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        /// <summary>
        /// Plays one frame: Start for new components, Update for enabled components of active
        /// objects, then coroutines, then the frame's Destroys.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // Unity also calls OnEnable, LateUpdate and, before OnDestroy, OnDisable. This loop
            // calls none of them: only Awake, Start, Update and OnDestroy run.
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                routine.wait -= deltaTime;
                // Unity stops a coroutine once its object is deactivated. Here only a destroyed
                // owner ends it, so a coroutine on an inactive object keeps stepping.
                if (routine.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routine.wait <= 0)
                {
                    Step(routine);
                }
            }
            foreach (GameObject gameObject in pendingDestroy.ToArray())
            {
                Drop(gameObject);
            }
            pendingDestroy.Clear();
        }

        /// <summary>Drops every object, without OnDestroy, so that the next scene starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            pendingDestroy.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f;
            }
            else
            {
                routines.Remove(routine);
            }
        }

        private static bool Runs(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        private static void Drop(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.destroyed = true;
            gameObject.transform.SetParent(null);
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Drop(child.gameObject);
            }
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    behaviours.Remove(behaviour);
                    behaviour.Call("OnDestroy");
                }
            }
            objects.Remove(gameObject);
        }
    }
}
