/*
 * Holds one static instance of a plain class that exists only after Initialize creates it and runs
 * Init; Instance returns null before that and after Destroy, which runs Cleanup first.
 */
using System;
using UnityEngine;

public class Singleton<T> where T : Singleton<T>, new()
{
    private static T s_instance;

    static Singleton()
    {
    }

    public static T Instance
    {
        get
        {
            return s_instance;
        }
    }

    public static void Initialize()
    {
        if (s_instance != null)
        {
            Debug.LogError("Double initializing singleton!!!");
        }
        s_instance = new T();
        s_instance.Init();
    }

    public static void Destroy()
    {
        if (s_instance != null)
        {
            s_instance.Cleanup();
            s_instance = null;
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void Cleanup()
    {
    }
}
