/*
 * Tracks one scene component of type T: Awake registers the first instance, Instance searches the
 * scene when none has registered yet, and OnDestroy clears the slot only for the tracked object.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    static SingletonBehaviour()
    {
    }

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                // Finds an active object only, and yields null when none exists.
                s_instance = (T)FindObjectOfType(typeof(T));
            }
            return s_instance;
        }
    }

    public virtual void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Singleton<" + typeof(T) + "> already exists! Something may have called Instance accessor before Awake.");
        }
        else
        {
            s_instance = this as T;
        }
    }

    public virtual void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
