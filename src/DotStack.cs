/*
 * Holds the queue of dots waiting below the circle. EventOnPlay rebuilds it from pooled dots.
 * PushDotStackUpward plays the arch effect and sets the static moveArrow. Update then slides the
 * whole stack up until DotRotator's trigger takes the front dot and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DotStack : MonoBehaviour
{

	public static DotStack Instance;
	public List<GameObject> listDotStack = new List<GameObject>();
	private float speed;

    public static bool moveArrow = false;

	void Awake(){
		Instance = this;
	}
	
	void Start ()
	{
		// Read once here, so a later change to dotUpwardSpeed applies only when Start runs again.
		speed = GameManager.Instance.dotUpwardSpeed;
	}

    void OnEnable(){
        EventManager.EventOnPlay += Initialization;
    }

    void OnDisable(){
        EventManager.EventOnPlay -= Initialization;
    }
	
	void Update ()
	{
        if (moveArrow && GameManager.Instance.currentState == GameManager.GameState.GamePlay && listDotStack.Count > 0)
        {
            // Movement also stops once the front dot is no longer below the circle's lowest bound.
            if (listDotStack[0].transform.position.y < (DotRotator.Instance.rendererRotator.bounds.min.y))
            {
                transform.Translate(0f, Time.deltaTime * speed, 0f);
            }
        }
        
	}

	public void PushDotStackUpward()
	{
	    CurveArch.Instance.CurveArchLineEffect();
        moveArrow = true;
	}

    IEnumerator CoroutinePushDotStackUpward()
	{
	    while (GameManager.Instance.currentState == GameManager.GameState.GamePlay && listDotStack.Count > 0 && listDotStack[0].transform.position.y < (DotRotator.Instance.rendererRotator.bounds.min.y))
        {
	       transform.Translate(0f, Time.deltaTime * speed, 0f);
		   yield return null;
		}
    }

	void Initialization()
	{
		// The stack is reset first, so the dot positions set below are taken against an unmoved
		// stack.
		transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;

        listDotStack.Clear();

        int numberOfDot = GameManager.Instance.playingDot;
        float distance = GameManager.Instance.distanceBetweenPlayingDot;

		DotRotator.Instance.rendererRotator.transform.rotation = Quaternion.identity;

        Bounds radialBounds = DotRotator.Instance.rendererRotator.bounds;
        float radius = radialBounds.extents.y;
		// The first slot sits one spacing below the circle's bottom, raised by 0.9, and each next
		// dot goes one spacing lower. Example: radius 1.5 and spacing 0.6 give -1.2, -1.8, -2.4.
		float posY = -(radius + distance) + 0.9f;
		
        for (int i = 0; i < numberOfDot; i++)
        {
            GameObject go = PoolManager.Instance.GetPooledObj("Dot");
			go.transform.position = new Vector3(0f, posY, 0);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(true);
                
            listDotStack.Add(go);
            go.transform.SetParent(transform);
            
			posY -= distance;
        }
    }
}
