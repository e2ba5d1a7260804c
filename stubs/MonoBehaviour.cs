// Stand-in for Unity's scripts and player loop (Behaviour, MonoBehaviour, coroutines, frames): Unity
// is not here. Player is the host's side: it holds the loaded roots and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Animator : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started, destroyed;

        /// <summary>
        /// Runs the coroutine at once to its first yield.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var _routine = new Player.Routine { owner = this, routine = routine };
            Player.routines.Add(_routine);
            Player.Step(_routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Player.routines.RemoveAll(entry => entry.routine == routine);
        }

        /// <summary>
        /// Sends Awake and OnEnable when the script has become active in the hierarchy, OnDisable
        /// when it has gone inactive.
        /// </summary>
        internal void Refresh()
        {
            if (destroyed || Player.building)
            {
                return;
            }
            if (gameObject.activeInHierarchy && !live)
            {
                if (!awoken)
                {
                    awoken = true;
                    Send("Awake");
                }
                if (gameObject.activeInHierarchy && !destroyed)
                {
                    live = true;
                    Send("OnEnable");
                }
            }
            else if (!gameObject.activeInHierarchy && live)
            {
                live = false;
                Player.routines.RemoveAll(routine => routine.owner == this);
                Send("OnDisable");
            }
        }

        internal void Send(string message)
        {
            for (var _type = GetType(); _type != null; _type = _type.BaseType)
            {
                var _method = _type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (_method != null)
                {
                    _method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Host: the loaded roots, the clock and the frames.
    /// </summary>
    public static class Player
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public double resumeAt;
            public AsyncOperation operation;
        }

        public static List<GameObject> roots = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static AsyncOperation pendingLoad;
        static double time;
        static int frameCount;

        /// <summary>
        /// Sends the script messages due in this object's hierarchy, on a snapshot of it.
        /// </summary>
        internal static void Refresh(GameObject target)
        {
            foreach (var _script in GameObject.Collect<MonoBehaviour>(target, true).ToList())
            {
                _script.Refresh();
            }
        }

        internal static void Step(Routine routine)
        {
            if (!routine.routine.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frameCount;
            routine.resumeAt = time + ((routine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            routine.operation = routine.routine.Current as AsyncOperation;
        }

        /// <summary>
        /// Advances the clock, loads a scene whose activation is allowed, calls the pending Starts
        /// and resumes the due coroutines.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            frameCount++;
            var _load = pendingLoad;
            if (_load != null && _load.allowSceneActivation)
            {
                pendingLoad = null;
                SceneManagement.SceneManager.LoadScene(_load.sceneName);
                _load.isDone = true;
            }
            foreach (var _script in roots.ToList().SelectMany(root => GameObject.Collect<MonoBehaviour>(root, false)).ToList())
            {
                if (_script.live && !_script.started && !_script.destroyed)
                {
                    _script.started = true;
                    _script.Send("Start");
                }
            }
            foreach (var _routine in routines.ToList())
            {
                if (routines.Contains(_routine) && frameCount > _routine.frame && time >= _routine.resumeAt && (_routine.operation == null || _routine.operation.isDone))
                {
                    Step(_routine);
                }
            }
        }
    }
}
