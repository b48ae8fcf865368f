/*
 * Click handler that shows five menu objects, then deactivates both this object and its parent,
 * and opens no link.
 */
using UnityEngine;

public class PopUpThings1 : MonoBehaviour 
{
	public GameObject Play;
	public GameObject Rate;
	public GameObject NewLevel;
	public GameObject RemoveApps;
	public GameObject LeaderBoard;
	void OnMouseDown()
	{
		Play.SetActive (true);
		Rate.SetActive (true);
		NewLevel.SetActive (true);
		RemoveApps.SetActive (true);
		LeaderBoard.SetActive (true);
		this.gameObject.SetActive (false);
		this.gameObject.transform.parent.gameObject.SetActive (false);
	}
}
