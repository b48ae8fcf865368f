/*
 * Sets the main camera's orthographic size to 6.2 on an iPhone player or the macOS editor when the
 * screen is 1125 pixels wide, and caps the frame rate at 60 in Start.
 */
using UnityEngine;

public class CameraSetting : MonoBehaviour
{
	public Transform leftObj;
	public GameObject levelCanvas;
    public GameObject seondaryCamera;
    public float fWidth = 5.2f;

    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Screen.width == 1125)
            {
                Camera.main.orthographicSize = 6.2f;
            }
        }
        
    }


	void Start ()
	{
        Application.targetFrameRate = 60;
	}
	
	
	void Update ()
	{
       
    }

	public void OnSecondaryCamera()
	{
	}

    public void OffSecondaryCamera()
    {
	}
}
