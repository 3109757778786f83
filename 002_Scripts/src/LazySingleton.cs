/*
 * Keeps one shared instance of a plain class, created with new T() and set up by Init on first
 * access to Instance or on an explicit Initialize; Destroy runs Cleanup and clears it, so the next
 * access builds a fresh one.
 */
using System;
using UnityEngine;

public class LazySingleton<T> where T : LazySingleton<T>, new()
{
    private static T s_instance;

    static LazySingleton()
    {
    }

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                Initialize();
            }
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
