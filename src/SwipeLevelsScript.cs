/*
 * Rotates this object around its z axis. On enable it snaps to an angle set by the number of
 * levels crossed; after that, touch drags turn it, and a release fling keeps it turning at a speed
 * that SmoothDamp eases toward zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SwipeLevelsScript : MonoBehaviour
{
    public Text speed;
    /// <summary>
    /// True until the snap coroutine finishes; touch input is ignored while it is true.
    /// </summary>
    bool runningSwipping = true;
    Vector2 startPos;
    Vector2 direction;
    bool directionChosen;
    float distance;
    float startTime;
    float timeDifference;
    /// <summary>
    /// Degrees added to z on each frame after a fling.
    /// </summary>
    float lerpSpeed;
    float directionY;
    float yVelocity;
    public float smoothTime = 0.8f;
    public float lerpControlerValue = 700;


    private void OnDisable()
    {
        // Zeroing the speed on disable stops a leftover fling from carrying over when the object
        // is enabled again.
        lerpSpeed = 0;
    }
    private void OnEnable()
    {
        runningSwipping = true;
        Invoke("ativateSwipingToCurrent", 0);
    }
    void ativateSwipingToCurrent()
    {
        StartCoroutine(SwipeLevelToCurrentUnlockLevel());
    }

    IEnumerator SwipeLevelToCurrentUnlockLevel()
    {
        // Counts from the last child: with 20 children and 3 levels crossed, this is child 17. If
        // more levels are crossed than there are children, the index is negative and GetChild
        // throws.
        int currentUnlockedLevelChildNumber = transform.childCount - (int)LevelLockManager.instance.getNumberOfLevelsCrossed();
        GameObject currentLevelUnlockChild = transform.GetChild(currentUnlockedLevelChildNumber).gameObject;
        float increment = 3.2727273F;
        // Each level crossed past the first adds 3.2727273 degrees; for example, 3 levels crossed
        // gives 2 × 3.2727273 ≈ 6.55 degrees.
        float angleIncrement = ((int)LevelLockManager.instance.getNumberOfLevelsCrossed() - 1) * increment;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angleIncrement);

        // Waits one frame before touch handling is allowed.
        yield return null;
        runningSwipping = false;
    }
    void Update()
    {
        if (Input.touchCount > 0 && !runningSwipping)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPos = touch.position;
                    directionChosen = false;
                    startTime = Time.time;
                    break;
                // A pause resets the start point and time, so a fling is measured from where the
                // finger last rested.
                case TouchPhase.Stationary:
                    startPos = touch.position;
                    startTime = Time.time;
                    break;
                case TouchPhase.Moved:
                    // A vertical drag of 100 pixels turns the object by 1 degree.
                    float movingDeg = touch.deltaPosition.y / 100;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + movingDeg);

                    break;
                case TouchPhase.Ended:

                    // A release less than half a pixel from the start point does not count as a
                    // fling.
                    if (Vector2.Distance(startPos, touch.position) >= 0.5f)
                    {
                        directionChosen = true;
                        timeDifference = Time.time - startTime;

                        directionY = (touch.position.y - startPos.y);
                        print(directionY);
                        // Vertical distance over time, scaled down by lerpControlerValue: 350 px
                        // in 0.5 s with 700 gives 1 degree per frame. A zero time gives infinity,
                        // which the clamp below limits to 1.5.
                        lerpSpeed = directionY / timeDifference / lerpControlerValue;

                    }

                    break;
            }
        }

        // The clamp runs every frame, so any fling turns at most 1.5 degrees per frame.
        lerpSpeed = Mathf.Clamp(lerpSpeed, -1.5f, 1.5f);

        if (directionChosen)
        {
            // yVelocity carries SmoothDamp's state between frames. The decay continues until a new
            // touch begins and clears directionChosen.
            lerpSpeed = Mathf.SmoothDamp(lerpSpeed, 0, ref yVelocity, smoothTime);
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + lerpSpeed);
        }
    }
}
