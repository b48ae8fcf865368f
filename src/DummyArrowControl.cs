/*
 * Destroys its own game object two seconds after Start.
 */
using UnityEngine;

public class DummyArrowControl : MonoBehaviour
{
    void Start()
    {
        Invoke("DestroyAfter", 2f);
    }

    void Update()
    {
        
    }

    void DestroyAfter()
    {
        Destroy(gameObject);
    }
}
