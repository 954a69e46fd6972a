/*
 * Base class giving each MonoBehaviour type T one lazily found instance: Instance returns the
 * cached object, otherwise looks for an existing T in the scene, otherwise creates a new
 * GameObject named after T and adds T to it.
 */
using System;
using UnityEngine;

public class Singleton<T> : MonoBehaviour
where T : MonoBehaviour
{
    protected static T instance;

    public Singleton()
    {
    }

    public static T Instance
    {
        get
        {
            if (Singleton<T>.instance == null)
            {
                Singleton<T>.instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
                if (Singleton<T>.instance == null)
                {
                    GameObject gameObject = new GameObject(typeof(T).ToString());
                    Singleton<T>.instance = gameObject.AddComponent<T>();
                }
            }
            return Singleton<T>.instance;
        }
    }
}
