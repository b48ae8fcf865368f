/*
 * Drives the home screen. On enable it reports that the lobby was shown, and the info button plays
 * a click and opens the info panel. Awake stores the starting world positions of the title and
 * buttons. Two animate helpers slide an object into place with iTween.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomePanel : MonoBehaviour
{

    public GameObject infoPanel;
    public GameObject Title;
    public GameObject playButton;
    public GameObject leaderBoard;
    public GameObject shareButton;
    public GameObject rateButton;
    public GameObject removeAddsButton;

    private Vector3 initialPositionTitle;
    private Vector3 initialPositionPlayButton;
    private Vector3 initialPositionLeaderBoard;
    private Vector3 initialPositionShareButton;
    private Vector3 initialPositionRateButton;
    private Vector3 initialPositionRemoveAddsButton;


    void Awake()
    {
        initialPositionTitle = Title.transform.position;
        initialPositionPlayButton = playButton.transform.position;
        initialPositionLeaderBoard = leaderBoard.transform.position;
        initialPositionShareButton = shareButton.transform.position;
        initialPositionRateButton = rateButton.transform.position;
        initialPositionRemoveAddsButton = removeAddsButton.transform.position;

    }


    void OnEnable()
    {
        GAMethods.Instance.lobbyShownGA();
    }

    void Update()
    {
    }



    public void OnClickInfo()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        infoPanel.SetActive(true);
    }

    void OnDisable()
    {
    }

    private void animate(string animName, GameObject objectToAnimate, float time, Vector3 differenceInPosition)
    {
        // MoveFrom jumps the object to its current position plus the offset and tweens it back, so
        // an object at (0, 0, 0) with offset (0, -5, 0) rises from (0, -5, 0).
        Vector3 endPosition = objectToAnimate.transform.position + differenceInPosition;

        iTween.MoveFrom(objectToAnimate, iTween.Hash("name", animName, "position", endPosition, "time", time));
    }
    private void animate(string animName, GameObject objectToAnimate, float time, Vector3 differenceInPosition, float delayTime)
    {
        Vector3 endPosition = objectToAnimate.transform.position + differenceInPosition;

        // Same as above, but it waits delayTime seconds and eases with a spring curve.
        iTween.MoveFrom(objectToAnimate, iTween.Hash("name", animName, "position", endPosition, "time", time, "delay", delayTime, "easetype", iTween.EaseType.spring));
    }
}
