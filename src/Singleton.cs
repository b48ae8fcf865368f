/*
 * Lazy generic singleton. Instance returns the cached T, or else finds one in the scene, or else
 * creates a GameObject named "Controller" and adds a T to it. Awake keeps the first instance and
 * destroys the GameObject of any later duplicate.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    GameObject obj = new GameObject("Controller");
                    instance = obj.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    private static T instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            // Removes the whole GameObject, including its other components.
            Destroy(gameObject);
        }
    }
}
