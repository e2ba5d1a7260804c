// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform): Unity is not
// here, so this holds only what the scripts and the host (example/) call, with Unity's behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>
        /// Components of that type on active objects of every loaded scene.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched in this stub, so asking for GameObject finds nothing,
            // unlike Unity, where FindObjectsOfType(typeof(GameObject)) returns the active
            // GameObjects.
            return Player.roots.ToList().SelectMany(root => GameObject.Collect<Component>(root, false)).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Copies the hierarchy with its components and fields; references into the copied
        /// hierarchy point at the copies, and each copy gets its own empty events.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var _copies = new Dictionary<object, object>();
            var _copy = Copy(original, _copies);
            _copy.name += "(Clone)";
            foreach (var _pair in _copies.Where(pair => pair.Key is Component && !(pair.Key is Transform)))
            {
                for (var _type = _pair.Key.GetType(); _type != typeof(Component); _type = _type.BaseType)
                {
                    foreach (var _field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(field => !field.IsDefined(typeof(NonSerializedAttribute), false)))
                    {
                        _field.SetValue(_pair.Value, Remap(_field.GetValue(_pair.Key), _copies));
                    }
                }
            }
            _copy.transform.parent = parent;
            Player.Refresh(_copy);
            return _copy;
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> copies)
        {
            var _copy = new GameObject(original.name);
            _copy.activeSelf = original.activeSelf;
            copies[original] = _copy;
            copies[original.transform] = _copy.transform;
            foreach (var _component in original.components.Where(component => !(component is Transform)))
            {
                copies[_component] = _copy.Attach((Component)Activator.CreateInstance(_component.GetType()));
            }
            foreach (Transform _child in original.transform)
            {
                Copy(_child.gameObject, copies).transform.parent = _copy.transform;
            }
            return _copy;
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType());
            }
            if (value != null && copies.TryGetValue(value, out var _copy))
            {
                return _copy;
            }
            if (value is Object[] _array)
            {
                var _mapped = (Object[])_array.Clone();
                for (int i = 0; i < _array.Length; i++)
                {
                    _mapped[i] = (Object)Remap(_array[i], copies);
                }
                return _mapped;
            }
            return value;
        }

        /// <summary>
        /// Detaches the object with its children; scripts that had Awake get OnDestroy.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            // This stub detaches and destroys at once and never sends OnDisable; Unity defers
            // destruction to the end of the frame and sends OnDisable to enabled scripts before
            // OnDestroy.
            obj.transform.parent = null;
            Player.roots.Remove(obj);
            foreach (var _script in GameObject.Collect<MonoBehaviour>(obj, true).ToList())
            {
                _script.destroyed = true;
                Player.routines.RemoveAll(routine => routine.owner == _script);
                if (_script.awoken)
                {
                    _script.Send("OnDestroy");
                }
            }
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            // In this stub DontDestroyOnLoad only sets a flag on the object.
            target.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A new active root of the current scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Player.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                Player.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var _component = Attach(Activator.CreateInstance<T>());
            Player.Refresh(this);
            return _component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The components of type T on this object and its descendants, inactive ones only when all.
        /// </summary>
        internal static IEnumerable<T> Collect<T>(GameObject target, bool all)
        {
            if (!all && !target.activeInHierarchy)
            {
                return Enumerable.Empty<T>();
            }
            return target.components.OfType<T>().Concat(target.transform.children.SelectMany(child => Collect<T>(child.gameObject, all)));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GameObject.Collect<T>(gameObject, false).ToArray();
        }
    }

    /// <summary>
    /// Enumerates its children, as in Unity.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get => _parent;
            // Reparenting here calls no Player.Refresh, so moving an object under an inactive
            // parent sends no OnDisable, unlike Unity, which sends OnDisable or OnEnable whenever
            // reparenting changes activeInHierarchy.
            set
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                else
                {
                    Player.roots.Remove(gameObject);
                }
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else
                {
                    Player.roots.Add(gameObject);
                }
            }
        }

        /// <summary>
        /// Finds a descendant by a path of child names ("a/b/c"), inactive ones included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform _found = this;
            foreach (var _name in path.Split('/'))
            {
                _found = _found?.children.FirstOrDefault(child => child.name == _name);
            }
            return _found;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
