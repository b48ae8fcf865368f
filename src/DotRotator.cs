/*
 * Drives the spinning circle that the player's dots are fired into. EventOnPlay lays out the
 * starting dots around it, EventAfterPlay loads speed and direction and sets playStart, and Update
 * then turns it each frame while flipping direction or speed on a schedule. When the front dot of
 * DotStack touches the circle, that dot is attached and a level-clear check follows; a clear saves
 * progress and plays the clear effect. On the continue screen a rewarded video can hand the last
 * attached dot back to the stack, while declining or failing runs the game-over path. The static
 * Instance and the continueTaken and skipped flags are shared with the continue canvas and the ad
 * callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DotRotator : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; the other scripts reach this single rotator through it.
    /// </summary>
    public static DotRotator Instance;

	public List<GameObject> listRotatingDot = new List<GameObject>();
    public Renderer rendererRotator;
    public Renderer rendererArrow;
	public Canvas continueCanvas;

	private Vector3 initialPosition;

	private Vector3 leftArrowInitialPosition;

	/// <summary>
	/// Colour that child 1's sprite is reset to on each hit before it fades out again.
	/// </summary>
	[HideInInspector]
	public Color initialColor;

	private int direction;
	private float rotationalSpeed;
	private bool isDirectionChange;
	private bool isSpeedChange;
	private float timeForChangeDirection;
	private float timeForChangeSpeed;
	/// <summary>
	/// Distance from the circle's centre at which attached dots sit, computed once in Start.
	/// </summary>
	private float radialDistance;

    public TextMesh arrowsLeft;
	public GameObject leftArrows;


    /// <summary>
    /// Static; SpinDotRotator sets it and a level clear clears it, and Update only spins while it
    /// is true.
    /// </summary>
    public static bool playStart;

    public static bool firstTimeDontPost;

    private GameObject lastDot;

    /// <summary>
    /// continueTaken is set when a rescue video is requested and cleared on game over; a video
    /// reward rescues only while it is true. A clear skips the counter pulse when continueSeen is
    /// true and continueTaken is false.
    /// </summary>
    public bool continueSeen, continueTaken;

    /// <summary>
    /// Set on game over; ContinueCanvasControl checks it so its countdown does not start game over
    /// a second time.
    /// </summary>
    public bool skipped;

    void Awake(){
		Instance = this;
        initialPosition = gameObject.transform.position;
		leftArrowInitialPosition = arrowsLeft.gameObject.transform.position;
	}

	void Start ()
	{
        Application.targetFrameRate = 60;
        
        // Half the circle's height plus half a dot's height, pulled in by 0.1. Example: extents of
        // 1.5 and 0.4 give 1.8.
        radialDistance = rendererRotator.bounds.extents.y + rendererArrow.bounds.extents.y - 0.1f;
	}

	void OnEnable(){
        EventManager.EventOnPlay += Initialization;
        EventManager.EventAfterPlay += SpinDotRotator;

        // Subscribed here and removed in OnDisable, so a disabled rotator receives no ad
        // callbacks.
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
    }

    void OnDisable()
    {
        EventManager.EventOnPlay -= Initialization;
        EventManager.EventAfterPlay -= SpinDotRotator;

        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
    }


    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        // A video that fails to play ends the round as if the continue had been declined.
        GameOverRunFromButton();
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        // Only the continue's video rescues; the skip-level video's reward is the skip itself.
        if (continueTaken)
        {
            OnRescueSuccess();
        }
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
    }

    void Update(){
        if(continueCanvas.gameObject.activeSelf)
        {
            // Rotating by zero leaves the angle unchanged, so the circle stays still while the
            // continue canvas is up.
            transform.Rotate(0f, 0f, 0f);
            // The change deadlines wait with the circle, so they do not fall behind game time.
            timeForChangeDirection += Time.deltaTime;
            timeForChangeSpeed += Time.deltaTime;
        }
        else if (playStart)
        {
            CheckForDirectionChange();
            CheckForSpeedChange();
            transform.Rotate(0, 0, direction * Time.deltaTime * rotationalSpeed);
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects whose parent is DotStack count, and only during GamePlay; dots already on
        // the circle and hits in other states are ignored.
        if (other.transform.parent == DotStack.Instance.transform && GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            SoundManager.Instance.PlayAudioSourceWithName("Arrow_Push");
            // Clearing moveArrow halts DotStack's upward drift until the next push.
            DotStack.moveArrow = false;
            // The front of the stack list is the dot that gets attached, whichever stack collider
            // entered.
            GameObject go = DotStack.Instance.listDotStack[0];
            
            float cachePosY = go.transform.position.y;
            // Snaps the dot to the bottom of the circle, radialDistance below its centre, with x
            // set to 0.
            go.transform.position = new Vector3(0f, -radialDistance + transform.position.y, 0);
            float cachePosYAfter = go.transform.position.y;

            DotStack.Instance.listDotStack.Remove(go);
            listRotatingDot.Add(go);
			go.gameObject.GetComponent<ArrowPrefeb>().fixedTransform = go.gameObject.transform.position;

            // Parenting after fixedTransform is recorded makes the dot turn with the circle from
            // here on.
            go.transform.SetParent(transform);

            // The whole stack shifts by the amount the front dot was snapped, so the remaining
            // spacing holds. Example: a dot at y -3.0 snapped to -2.5 gives -3.0 - (-2.5) = -0.5,
            // and subtracting that raises the stack by 0.5.
            DotStack.Instance.transform.position -= new Vector3(0, cachePosY - cachePosYAfter, 0);
            
            arrowsLeft.text = DotStack.Instance.listDotStack.Count.ToString();
            // Child 1's sprite goes back to initialColor and any running fade is killed by its id,
            // so a new hit restarts the flash rather than competing with a half-done fade.
            transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color = initialColor;
			DOTween.Kill ("FadeAnimation");
			
			leftArrows.gameObject.transform.DOMoveY (arrowsLeft.transform.position.y+0.1f, 0.1f).OnComplete (() =>
			{
				leftArrows.gameObject.transform.DOMoveY (leftArrowInitialPosition.y, 0.1f);
			});

			transform.DOMoveY (transform.position.y+0.1f, 0.1f).OnComplete (() =>
			{	transform.DOMoveY (initialPosition.y, 0.1f);

				// The "FadeAnimation" id is what lets the next hit's DOTween.Kill find this fade.
				transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.1f).SetId("FadeAnimation");
			});

			// Called by name 0.1 s later, once the first half of the bounce has played.
			Invoke ("checkForLevelClear", 0.1f);

        }
    }

    public void checkForLevelClear()
	{
        // A level is clear only when the stack is empty and every object tagged "Arrow" is a child
        // of this circle; one arrow elsewhere blocks it.
        GameObject[] AllArrows = GameObject.FindGameObjectsWithTag("Arrow");

        bool allArrowsSet = true;

        foreach (var arr in AllArrows)
        {
            if (arr.transform.parent != transform)
            {
				allArrowsSet = false;
            }
        }

        if (DotStack.Instance.listDotStack.Count == 0 && allArrowsSet)
        {
            StartCoroutine(EffectClearLevel());
        }
    }

    public void ResetGameToPreviousSettings() 
    {
        // Set before the video is requested, so the reward callback treats this video as a rescue.
        continueTaken = true;
        AdNetworkManager.Instance.showRewardForOneMoreLife();
        
    }

    private void OnRescueSuccess()
    {
        continueCanvas.gameObject.SetActive (false);
        // Takes the most recently attached dot; at least one dot must be on the circle, because
        // indexing Count - 1 on an empty list throws.
        lastDot = listRotatingDot[listRotatingDot.Count - 1];

        lastDot.SetActive(false);
        listRotatingDot.Remove(listRotatingDot[listRotatingDot.Count - 1]);

        // With dots still waiting, the returned dot goes one spacing below the last one. With
        // none, it goes to the same first slot DotStack.Initialization uses, -(radius + spacing) +
        // 0.9.
        if (DotStack.Instance.listDotStack.Count > 0)
        {
            lastDot.transform.position = new Vector3(0f, DotStack.Instance.listDotStack[DotStack.Instance.listDotStack.Count - 1].transform.position.y 
                                                     - GameManager.Instance.distanceBetweenPlayingDot, 0);    
        }
        else
        {
            Bounds radialBounds = Instance.rendererRotator.bounds;
            float radius = radialBounds.extents.y;
            float posY = -(radius + GameManager.Instance.distanceBetweenPlayingDot) + 0.9f;

            lastDot.transform.position = new Vector3(0f, posY, 0);
        }
        lastDot.transform.rotation = Quaternion.identity;
        lastDot.transform.SetParent(DotStack.Instance.transform);

        // Added at the end of the list, so it is the last dot to be fired.
        DotStack.Instance.listDotStack.Add(lastDot);
        arrowsLeft.text = DotStack.Instance.listDotStack.Count.ToString();
        lastDot.SetActive(true);

        foreach (GameObject go in listRotatingDot)
        {
            go.GetComponent<ArrowPrefeb>().inRotatingCircle = true;
        }

        // Leftover "ArrowDummy" objects are destroyed. Child 0 of every dot on the circle and in
        // the stack is switched back on.
        GameObject[] ExistingArrows = GameObject.FindGameObjectsWithTag("ArrowDummy");

        foreach (var arr in ExistingArrows)
        {
            Destroy(arr);
        }

        foreach (GameObject go in Instance.listRotatingDot)
        {
            go.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

        

        foreach (GameObject go in DotStack.Instance.listDotStack)
        {
            go.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

        // Back in GamePlay, the trigger and DotStack's movement respond again.
        GameManager.Instance.currentState = GameManager.GameState.GamePlay;
    }

    public void GameOverRunFromButton()
    {
        // skipped keeps ContinueCanvasControl's countdown from calling this again.
        skipped = true;
        // The round ends here, so a later video's reward is no rescue.
        continueTaken = false;

        continueCanvas.gameObject.GetComponent<ContinueCanvasControl>().DeActivateEverything();
        


        GameManager.Instance.currentState = GameManager.GameState.Pause;


        // Each round end counts toward an ad. An ad is chosen when no "NoAdsPurchased" key exists
        // and the count passes 4, when the ad timer has reached maxAdDelay without that key, or
        // when no ad has yet been marked shown; each case resets the count. Example: a stored 4
        // becomes 5, passes 4, and is reset to 0.
        PlayerPrefs.SetInt("Success", PlayerPrefs.GetInt("Success") + 1);



        bool ShowAd = false;

        bool ShowRewardForSkipLevel = false;

        if (!PlayerPrefs.HasKey("NoAdsPurchased") && PlayerPrefs.GetInt("Success") > 4)
        {
            ShowAd = true;
            PlayerPrefs.SetInt("Success", 0);

            AdNetworkManager.Instance.firstTimeAdShown = true;
        }

        if (TimerManager.Instance.AdTimer >= AdController.Instance.maxAdDelay && !PlayerPrefs.HasKey("NoAdsPurchased"))
        {
            ShowAd = true;
            PlayerPrefs.SetInt("Success", 0);

            AdNetworkManager.Instance.firstTimeAdShown = true;
        }

        if (!AdNetworkManager.Instance.firstTimeAdShown)
        {
            ShowAd = true;
            PlayerPrefs.SetInt("Success", 0);

            AdNetworkManager.Instance.firstTimeAdShown = true;
        }



        // Failures are counted separately. From the third on, if a skip-level video is ready, the
        // count resets and the skip offer is passed to the effect.
        PlayerPrefs.SetInt("FailForSkip", PlayerPrefs.GetInt("FailForSkip") + 1);

        if (PlayerPrefs.GetInt("FailForSkip") > 2)
        {
            Debug.Log("Check for incntivize video and show Skip Level popup");

            if (AdNetworkManager.Instance.isRewardAvailableForSkipLevel())
            {
                PlayerPrefs.SetInt("FailForSkip", 0);

                ShowRewardForSkipLevel = true;
            }
        }


        // effect must be set before ApplyEffect, which uses it to pick the game-over presentation.
        RotatorEffect.Instance.effect = RotatorEffect.Effect.GameOver;
        RotatorEffect.Instance.ApplyEffect(ShowAd, ShowRewardForSkipLevel);
    }


    private void CheckForDirectionChange()
    {
        // The deadline is compared with Time.time and then advanced by the interval rather than
        // reset from now, so flips keep a fixed cadence. Example: play starting at 10 with
        // interval 3 flips on the first frame after 13, then after 16. A direction of 1 becomes -1
        // and any other value becomes 1.
        if (isDirectionChange && Time.time > timeForChangeDirection)
        {
            direction = (direction == 1) ? -1 : 1;
            timeForChangeDirection += GameManager.Instance.timeAfterDirectionIsChange;
        }
    }

    private void CheckForSpeedChange()
    {
        if (isSpeedChange && Time.time > timeForChangeSpeed)
        {
            // Exact float comparison works because rotationalSpeed is only assigned one of these
            // two GameManager values, so it alternates between them.
            rotationalSpeed = (rotationalSpeed == GameManager.Instance.rotationalSpeed) ? GameManager.Instance.newRotationalSpeed
                        : GameManager.Instance.rotationalSpeed;
            timeForChangeSpeed += GameManager.Instance.timeAfterRotationalSpeedIsChange;
        }
    }

    IEnumerator CoroutineSpinDotRotator()
    {
        // Same per-frame step as Update's play branch, ending once the state leaves GamePlay.
        while (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            CheckForDirectionChange();
            CheckForSpeedChange();
            transform.Rotate(0, 0, direction * Time.deltaTime * rotationalSpeed);
            yield return null;
        }
    }

    IEnumerator EffectClearLevel()
    {
        yield return null;

        // The arrow counter pulses unless the continue was shown and not taken.
        if (!continueSeen || continueTaken)
        {
            arrowsLeft.transform.DOScale(1.2f, 0.2f).OnComplete(() =>
            {
                arrowsLeft.transform.DOScale(1f, 0.1f);
            });
        }

        // Only a clear during GamePlay proceeds. The state then becomes None, so a second check
        // does nothing more.
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            playStart = false;
            SoundManager.Instance.PlayAudioSourceWithName("Success");
			GameManager.Instance.currentState = GameManager.GameState.None;

            // Progress only rises: it becomes currentLevelIndex + 1 when that exceeds the stored
            // count, so replaying an earlier level keeps it.
            if (LevelLockManager.instance.getNumberOfLevelsCrossed() < LevelManager.currentLevelIndex + 1)
            {
                LevelLockManager.instance.setNumberOfLevelsCrossed(LevelManager.currentLevelIndex + 1);
            }


            PlayerPrefs.SetInt("SuccessSeen", PlayerPrefs.GetInt("SuccessSeen") + 1);

            // Three rating prompts each fire at most once, when the current level equals its
            // stored delay level and "Rated" is 0; any of them sets "has_to_show_rate".
            if (PlayerPrefs.GetInt("first_rate_pop_up_shown") == 0 && LevelManager.currentLevelIndex == PlayerPrefs.GetInt("Rate_pop_up_delay_01")
                && PlayerPrefs.GetInt("Rated") == 0)
            {
                PlayerPrefs.SetInt("has_to_show_rate", 1);
                PlayerPrefs.SetInt("first_rate_pop_up_shown", 1);
            }
            if (PlayerPrefs.GetInt("second_rate_pop_up_shown") == 0 && LevelManager.currentLevelIndex == PlayerPrefs.GetInt("Rate_pop_up_delay_02")
               && PlayerPrefs.GetInt("Rated") == 0)
            {
                PlayerPrefs.SetInt("has_to_show_rate", 1);
                PlayerPrefs.SetInt("second_rate_pop_up_shown", 1);
            }
            if (PlayerPrefs.GetInt("third_rate_pop_up_shown") == 0 && LevelManager.currentLevelIndex == PlayerPrefs.GetInt("Rate_pop_up_delay_03")
               && PlayerPrefs.GetInt("Rated") == 0)
            {
                PlayerPrefs.SetInt("has_to_show_rate", 1);
                PlayerPrefs.SetInt("third_rate_pop_up_shown", 1);
            }

            // The same ad rules as game over apply here, but no skip-level offer is made.
            PlayerPrefs.SetInt("Success", PlayerPrefs.GetInt("Success") + 1);

            bool ShowAd = false;


            if (!PlayerPrefs.HasKey("NoAdsPurchased") && PlayerPrefs.GetInt("Success") > 4)
            {
                PlayerPrefs.SetInt("Success", 0);
                ShowAd = true;

                AdNetworkManager.Instance.firstTimeAdShown = true;
            }

            if (TimerManager.Instance.AdTimer >= AdController.Instance.maxAdDelay && !PlayerPrefs.HasKey("NoAdsPurchased"))
            {
                ShowAd = true;
                PlayerPrefs.SetInt("Success", 0);

                AdNetworkManager.Instance.firstTimeAdShown = true;
            }

            if (!AdNetworkManager.Instance.firstTimeAdShown)
            {
                ShowAd = true;
                PlayerPrefs.SetInt("Success", 0);

                AdNetworkManager.Instance.firstTimeAdShown = true;
            }



            RotatorEffect.Instance.effect = RotatorEffect.Effect.LevelClear;
            RotatorEffect.Instance.ApplyEffect(ShowAd, false);
        }
    }

    void ShowRate()
    {
        PanelSwitch.Instance.RateClick ();
    }

	void Initialization()
    {
        // Resets the visual child's local pose and scale, its colour, and the circle's rotation,
        // so each level starts upright.
        rendererRotator.gameObject.transform.localPosition = Vector3.zero;
        rendererRotator.gameObject.transform.rotation = Quaternion.identity;
        rendererRotator.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);

        rendererRotator.material.color = Color.white;
        transform.rotation = Quaternion.identity;

        listRotatingDot.Clear();

        int initialDot = GameManager.Instance.initialDot;
        // Spaces dots evenly: with initialDot 4, Angle is 90 and dots sit at 0°, 90°, 180° and
        // 270°, radialDistance from the centre.
        float Angle = 360f / initialDot;

        for (int i = 0; i < initialDot; i++)
        {
            GameObject GO = PoolManager.Instance.GetPooledObj("Dot");
            Vector3 pos = new Vector3();
            pos.x = Mathf.Cos(i * Angle * Mathf.Deg2Rad) * radialDistance;
            pos.y = Mathf.Sin(i * Angle * Mathf.Deg2Rad) * radialDistance + transform.position.y;
            pos.z = 0;
            GO.transform.position = pos;
            // Turns each dot so its up axis points toward the circle's centre.
            GO.transform.rotation = Quaternion.FromToRotation(Vector3.up, transform.position - GO.transform.position);
            GO.transform.SetParent(transform);
            GO.SetActive(true);

            listRotatingDot.Add(GO);
        }
    }

    void SpinDotRotator()
    {
        arrowsLeft.text = DotStack.Instance.listDotStack.Count.ToString();

        DotStack.moveArrow = false;
        direction = GameManager.Instance.initialDirection;
        rotationalSpeed = GameManager.Instance.rotationalSpeed;
        isDirectionChange = GameManager.Instance.isDirectionChange;
        isSpeedChange = GameManager.Instance.isRotationalSpeedChange;
        // Both change deadlines are measured from the moment play starts.
        timeForChangeDirection = Time.time + GameManager.Instance.timeAfterDirectionIsChange;
        timeForChangeSpeed = Time.time + GameManager.Instance.timeAfterRotationalSpeedIsChange;
        playStart = true;
    }
}
