/*
 * Instance creates the component on demand by adding T to a new GameObject named after the type.
 * After OnApplicationQuit it stops creating and may return null; OnDestroy clears the slot only
 * when the destroyed object is the tracked one.
 */
using UnityEngine;

public class LazySingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    private static bool s_applicationQuitting = false;

    protected static bool ApplicationQuitting
    {
        get
        {
            return s_applicationQuitting;
        }
    }

    public static T Instance
    {
        get
        {
            if (s_instance == null && !s_applicationQuitting)
            {
                s_instance = new GameObject() { name = typeof(T).ToString() }.AddComponent<T>();
            }
            return s_instance;
        }
    }

    public virtual void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    public virtual void OnApplicationQuit()
    {
        s_applicationQuitting = true;
    }
}
