/*
 * Handles this arrow touching another arrow in the rotating ring during play, and decides between
 * a one-more-chance continue screen and a game over. OnCollisionStay2D checks each physics step
 * while both arrows are children of DotRotator and inRotatingCircle is false. A continue pauses
 * the game and shows continueCanvas. Otherwise both colliders are disabled and GameOverEffect
 * runs. GameOverEffect updates saved counters that decide whether RotatorEffect shows an
 * interstitial and a skip-level offer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ArrowPrefeb : MonoBehaviour
{
    public BoxCollider2D boxCollider2D;
    public CircleCollider2D circleCollider2D;

    public Transform childTransform;

    public Canvas continueCanvas;

    public GameObject passLevelCanvas;


    bool inContinueMode = false;
    bool playingarrowAnimation = false;
    GameObject collidedArrow;


    public bool inRotatingCircle;
    public GameObject ArrowDummy;
    public Vector3 fixedTransform;
    static TweenCallback cs;
    public GameObject hitAnimation;

    /// <summary>
    /// Re-enabling the object restores the colliders that the game-over branch turns off and clears
    /// inRotatingCircle.
    /// </summary>
    void OnEnable()
    {
        boxCollider2D.enabled = true;
        circleCollider2D.enabled = true;
        inRotatingCircle = false;
    }

    // Update is called once per frame
    void Update()
    {
        // While the continue screen is up, this restarts ArrowAnimation on any frame where the
        // last run has finished. playingarrowAnimation blocks a second start, and each run lasts
        // at least one frame because of its yield.
        if (inContinueMode && !playingarrowAnimation)
        {
            StartCoroutine(ArrowAnimation(collidedArrow.transform));
        }

        // Continue mode ends here only once continueCanvas has been hidden, whichever code hides
        // it.
        if (!continueCanvas.gameObject.activeSelf)
        {
            inContinueMode = false;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    { }

    void OnCollisionStay2D(Collision2D other)
    {
        // Acts only in GamePlay. Both outcomes below change the state, to Pause or None, so later
        // stay callbacks from the same contact do nothing.
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay )
        {
            if (transform.parent == DotRotator.Instance.transform && other.gameObject.transform.parent == DotRotator.Instance.transform)
            {
                if (!inRotatingCircle)
                {
                    // The dummy search runs before the tag check. If an ArrowDummy already exists,
                    // the knock-away effect is not repeated.
                    GameObject[] dummyObjects = GameObject.FindGameObjectsWithTag("ArrowDummy");
                    if (other.gameObject.tag == "Arrow")
                    {
                        if (dummyObjects.Length == 0)
                        {
                            if (other.gameObject.transform.parent == DotRotator.Instance.transform)
                            {
                                // Hides the first child of the last dot in listRotatingDot and
                                // spawns ArrowDummy at that dot's position, with hitAnimation 0.5
                                // units above it. The dummy spins 540 degrees and slides to x = 3
                                // over one second. ButtonControl destroys these dummies and shows
                                // the children again when a level starts.
                                DotRotator.Instance.listRotatingDot[DotRotator.Instance.listRotatingDot.Count - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);

                                GameObject go = Instantiate(ArrowDummy, DotRotator.Instance.listRotatingDot[DotRotator.Instance.listRotatingDot.Count - 1].gameObject.transform.position,
                                    Quaternion.identity);

                                GameObject animationObject = Instantiate(hitAnimation);
                                animationObject.transform.position = go.transform.position + new Vector3(0f, 0.5f, 0f);
                                animationObject.SetActive(true);

                                go.SetActive(true);

                                go.transform.DORotate(new Vector3(0, 0, 540), 1.0f, RotateMode.FastBeyond360).OnComplete(() =>
                                {
                            });
                                go.transform.DOMoveX(3.0f, 1.0f, false);
                            }

                        }


                    }
                    // A continue is offered only when fewer than five dots remain in DotStack, no
                    // continue has been seen this round and a rewarded video is ready. The
                    // availability call also starts a load when no video is ready.
                    if (DotStack.Instance.listDotStack.Count < 5 && !DotRotator.Instance.continueSeen && AdNetworkManager.Instance.isRewardAvailableForOneMoreLife())
                    {
                        SoundManager.Instance.PlayAudioSourceWithName("Arrow_Collide");
                        Debug.Log("Should Open Continue Screen");
                        continueCanvas.gameObject.SetActive(true);
                        GameManager.Instance.currentState = GameManager.GameState.Pause;
                        DotRotator.Instance.continueSeen = true;
                        inContinueMode = true;
                        collidedArrow = other.gameObject;

                        StartCoroutine(ArrowAnimation(collidedArrow.transform));

                        GAMethods.Instance.oneMoreChanceShownGA();
                    }
                    else
                    {
						SoundManager.Instance.PlayAudioSourceWithName("Arrow_Collide");
						// Resetting continueSeen and continueTaken lets the next round offer a
						// continue again.
						DotRotator.playStart = false;
                        GameManager.Instance.currentState = GameManager.GameState.None;
                        boxCollider2D.enabled = false;
                        circleCollider2D.enabled = false;
                        DotRotator.Instance.continueSeen = false;
                        DotRotator.Instance.continueTaken = false;
                        StartCoroutine(GameOverEffect(other.transform));
                        inContinueMode = false;
                    }

                    // Evaluated after the branch above. On the continue path, continueSeen is now
                    // true, so this is false. On the game-over path, continueSeen was just reset,
                    // so the not-shown event is logged whenever fewer than five dots remain and no
                    // rewarded video is ready.
                    if (DotStack.Instance.listDotStack.Count < 5 &&
                !DotRotator.Instance.continueSeen &&
                !AdNetworkManager.Instance.isRewardAvailableForOneMoreLife())
                    {
                        GAMethods.Instance.oneMoreChanceNotShownGA();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, stops DotStack.moveArrow, then copies the other arrow's child scale onto
    /// both children. The flag covers the whole run so Update does not stack coroutines.
    /// </summary>
    IEnumerator ArrowAnimation(Transform otherTransform)
    {
        playingarrowAnimation = true;
        yield return null;
        DotStack.moveArrow = false;
        Transform otherChildTransform = otherTransform.GetChild(0);


        Vector3 storedScale = otherChildTransform.localScale;

        childTransform.localScale = storedScale;
        otherChildTransform.localScale = storedScale;
        
        playingarrowAnimation = false;

    }

    IEnumerator GameOverEffect(Transform otherTransform)
    {
        yield return null;
        DotStack.moveArrow = false;

        Transform otherChildTransform = otherTransform.GetChild(0);
        Vector3 storedScale = otherChildTransform.localScale;
        childTransform.localScale = storedScale; 
        otherChildTransform.localScale = storedScale;

        bool shouldShowInterestetial = false;
        bool shouldPopUpSkipLevel = false;



        // Success counts game overs since the last forced interstitial. Example: it starts at 0
        // each launch, and the fifth game over makes it 5, which is greater than 4, so the
        // interstitial flag is set and the count returns to 0.
        PlayerPrefs.SetInt("Success", PlayerPrefs.GetInt("Success") + 1);

        if (!PlayerPrefs.HasKey("NoAdsPurchased") && PlayerPrefs.GetInt("Success") > 4)
        {
            shouldShowInterestetial = true; 
            PlayerPrefs.SetInt("Success", 0);
            AdNetworkManager.Instance.firstTimeAdShown = true;
        }

        // Separately, an AdTimer at or above maxAdDelay also forces the interstitial when no
        // purchase key exists.
        if (TimerManager.Instance.AdTimer >=Singleton<AdController>.Instance.maxAdDelay && !PlayerPrefs.HasKey("NoAdsPurchased"))
        {
           
            shouldShowInterestetial = true;
            PlayerPrefs.SetInt("Success", 0);
            AdNetworkManager.Instance.firstTimeAdShown = true;
        }

        // firstTimeAdShown starts false at each launch, so the first game over of a session always
        // sets the interstitial flag.
        if (!AdNetworkManager.Instance.firstTimeAdShown)
        {

            shouldShowInterestetial = true;
            PlayerPrefs.SetInt("Success", 0);
            AdNetworkManager.Instance.firstTimeAdShown = true;
        }

       

        // Counts failures toward a skip offer; after more than 2 with a rewarded video loaded the
        // offer is flagged and the counter resets.
        PlayerPrefs.SetInt("FailForSkip", PlayerPrefs.GetInt("FailForSkip") + 1);

        if (PlayerPrefs.GetInt("FailForSkip")>2 && AdNetworkManager.Instance.isRewardAvailableForSkipLevel())
        {
            PlayerPrefs.SetInt("FailForSkip", 0);
            shouldPopUpSkipLevel = true;
        }

        

        // RotatorEffect receives both decisions and acts on them. GameEnds then counts every game
        // over.
        RotatorEffect.Instance.effect = RotatorEffect.Effect.GameOver;
        RotatorEffect.Instance.ApplyEffect(shouldShowInterestetial,shouldPopUpSkipLevel);

        PlayerPrefs.SetInt("GameEnds", PlayerPrefs.GetInt("GameEnds") + 1);
    }


    void ShowRate()
    {
        PanelSwitch.Instance.RateClick();
    }
}
