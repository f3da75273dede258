/*
 * Gives one shared instance of T. Instance finds an existing T in the scene or else creates a
 * persistent object holding one. Once an instance is destroyed, Instance returns null from then
 * on.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance = null;

    private static bool s_IsDestroyed = false;

    public static T Instance
    {
        get
        {
            if (s_IsDestroyed)
            {
                return null;
            }

            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(T)) as T;
                if (s_Instance == null)
                {
                    // The created object survives scene loads, so it is made only when none is
                    // found.
                    GameObject obj = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(obj);
                    s_Instance = obj.AddComponent(typeof(T)) as T;
                }
            }
            return s_Instance;
        }
    }


    protected virtual void OnDestroy()
    {
        if (s_Instance)
        {
            Destroy(s_Instance);
        }

        s_Instance = null;

        s_IsDestroyed = true;
    }


    public bool IsLive()
    {
        return s_IsDestroyed;
    }
}
