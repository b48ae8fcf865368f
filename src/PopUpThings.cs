/*
 * Hides five menu objects on start. Clicking this object shows them again, deactivates this object
 * and opens appUrl.
 */
using UnityEngine;

public class PopUpThings : MonoBehaviour 
{

	public GameObject Play;
    public GameObject Rate;
	public GameObject NewLevel;
	public GameObject RemoveApps;
	public GameObject LeaderBoard;
    public string appUrl = "https://play.google.com/store/apps/details?id=com.galleza.sniper";
    void Start () 
	{
        	Play.SetActive (false);
          Rate.SetActive (false);
		NewLevel.SetActive (false);
		RemoveApps.SetActive (false);
		LeaderBoard.SetActive (false);
	}
    /// <summary>
    /// OnMouseDown fires only when this object has a collider.
    /// </summary>
    void OnMouseDown()
    {
        	Play.SetActive (true);
         Rate.SetActive (true);
		NewLevel.SetActive (true);
		RemoveApps.SetActive (true);
		LeaderBoard.SetActive (true);
		this.gameObject.SetActive (false);
        Application.OpenURL(appUrl);
    }
}
