/*
 * Lazily creates one shared T on first GetInstance; ClearInstance drops it so the next call builds
 * a new one.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
    private static T instance;
    public static T GetInstance()
    {
        lock (typeof(T))
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    public static void ClearInstance()
    {
        instance = null;
    }
}
