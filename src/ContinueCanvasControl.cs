/*
 * Runs the countdown on the continue screen. Enabling hides every child, resets the counter to 5
 * and reveals the children 0.8 s later, which also starts the count. Update then decrements once
 * per interval with a pulse on the text. At zero it schedules DotRotator's game-over path unless
 * that already ran this showing or DotRotator is marked skipped.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ContinueCanvasControl : MonoBehaviour
{
    public Text CounterText;

    public int counter = 0;
    public bool activateCounter;

    private float clock;

    private bool passed;

    void OnEnable()
    {

		foreach (Transform Child in transform){
			Child.gameObject.SetActive (false);
		}
		// Invoke finds the method by its string name, so renaming activateEverything silently
		// stops the reveal.
		Invoke ("activateEverything", 0.8f);

        counter = 5;
		CounterText.text = counter.ToString ();
		clock = 0f;
		activateCounter = false;


		passed = false;
    }

	void activateEverything(){
		foreach (Transform Child in transform)
		{
			Child.gameObject.SetActive (true);
		}

		activateCounter = true;

		CounterText.transform.DOScale (1.2f, 0.1f).OnComplete (() =>
		{
			CounterText.transform.DOScale (1f, 0.1f);
		});
	}

	public void DeActivateEverything(){
		foreach (Transform Child in transform)
		{
			Child.gameObject.SetActive (false);
		}
	}


    void CallGameOver()
    {
        DotRotator.Instance.GameOverRunFromButton();
    }





    void Update()
    {
        if(activateCounter)
        {
            clock += Time.deltaTime;

            float tempClock = 1.1f;

            // The first step waits 1.3 s and the rest 1.1 s, so 5 reaches 0 after 1.3 + 4 × 1.1 =
            // 5.7 s, and game over follows 0.5 s later.
            if (counter == 5)
            { tempClock = 1.3f; }

            if (clock >= tempClock)
            {
                clock = 0f;
                counter--;
                CounterText.text = counter.ToString();

                CounterText.transform.DOScale (1.2f, 0.1f).OnComplete (() =>
                {
                    CounterText.transform.DOScale (1f, 0.1f);
                });
                if (counter <= 0 && !passed && !DotRotator.Instance.skipped)
                {
                    Invoke("CallGameOver", 0.5f);
                    // passed limits the game-over call to one per showing of the canvas.
                    passed = true;
                }
            }
        }
    }
}
