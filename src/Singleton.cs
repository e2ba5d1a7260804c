/*
 * A generic base giving each MonoBehaviour subtype T one shared instance through Instance. The
 * getter finds an existing T in the scene, or creates a GameObject carrying T that survives scene
 * loads. OnDestroy clears the stored reference, and OnApplicationQuit stops further lookups.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    private static object _lock = new object();

    /// <summary>
    /// Set when the application quits. After that Instance returns null, so nothing new is
    /// created during shutdown.
    /// </summary>
    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When more than one T exists, the first one found is kept and returned, and
                    // nothing new is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }

    public void OnDestroy()
    {
        // Only the stored instance clears the field, so destroying a duplicate leaves the
        // reference in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
