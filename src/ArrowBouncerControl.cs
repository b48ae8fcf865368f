using UnityEngine;
using DG.Tweening;

/// <summary>
/// Arrow bouncer whose update and collision handlers do nothing.
/// </summary>
public class ArrowBouncerControl : MonoBehaviour
{
    public GameObject ArrowDummy;
    // Start is called before the first frame update
    void Start()
    { }

    // Update is called once per frame
    void Update()
    { }

    void OnCollisionEnter2D(Collision2D other)
    {
    }
    void DestroyAfter()
    {
        Destroy(gameObject);
    }

}
