/*
 * Pulses the scale on all axes between about 1.4 and 1.5 at 0.2 per second, so each half of the
 * pulse takes about half a second.
 */
using UnityEngine;

public class Zoom : MonoBehaviour {
	bool zooming = false;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!zooming)
		{
			transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime / 5f,transform.localScale.y - Time.deltaTime  / 5f,transform.localScale.z - Time.deltaTime / 5f);
			// A scale that starts below 1.4 flips to growing on the first frame.
			if (transform.localScale.x < 1.4f)
			{
				zooming = true;
			}
		}
		else
		{
			transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime / 5f,transform.localScale.y + Time.deltaTime / 5f,transform.localScale.z + Time.deltaTime / 5f);
			if (transform.localScale.x > 1.5f)
			{
				zooming = false;
			}			
		}
	}
}
