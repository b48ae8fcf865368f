/*
 * Applies the configured sortingOrder to this TextMesh's renderer once, at start.
 */
using UnityEngine;

public class Sorting : MonoBehaviour
{
    public int sortingOrder;
    void Start()
    {
        GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = sortingOrder;
    }

    void Update()
    {

    }
}
