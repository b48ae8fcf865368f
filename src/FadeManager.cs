/*
 * Covers a panel change with a fade. The black image fades in, every UI panel is hidden, and the
 * UI scale is set to 0 for the panel named Level-Panel and to 1 for any other panel or none. The
 * given panel is then shown, the image fades out and this object hides itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public Image imageBlack;
    public float fadInOrOutTime = .5f;
    public static FadeManager Instance = null;
    private void Awake()
    {
        Instance = this;
        // Callers must activate this object before ActiveThisWithFaddingEffect, because Awake
        // hides it and Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(false);
    }
    public void ActiveThisWithFaddingEffect(GameObject panel)
    {
        StartCoroutine(FadingEffect(panel));
    }
    IEnumerator FadingEffect(GameObject panel)
    {
        float count = 0;
        float timer = 0;
        // Stops at full alpha or after 25 frames, whichever comes first, since timer adds .02 per
        // frame up to .5; at 60 fps with fadInOrOutTime .5, alpha gains about .033 per frame and
        // reaches about .83 when the frame cap ends it.
        while (count < 1 && timer < .5f)
        {
            timer += .02f;
            count += Time.deltaTime / fadInOrOutTime;
            imageBlack.color = new Color(0, 0, 0, count);
            yield return null;
        }
        timer = 0;
        UIManager.Instance.InactiveAll();

        if (panel)
        {
            if (panel.name == "Level-Panel")
            {
                UIManager.Instance.ChangeUiScale(0);

            }
            else
            {
                UIManager.Instance.ChangeUiScale(1);

            }
        }
        else
        {
            UIManager.Instance.ChangeUiScale(1);

        }

        yield return new WaitForSeconds(.01f);

        if (panel != null)
            panel.SetActive(true);

        count = 0;
        while (count < 1 && timer < .5f)
        {
            timer += .02f;
            count += Time.deltaTime / fadInOrOutTime;
            imageBlack.color = new Color(0, 0, 0, (1 - count));
            yield return null;
        }
        // Forces full transparency, since the frame cap can end the fade-out before alpha reaches
        // 0.
        imageBlack.color = new Color(0, 0, 0, 0);
        gameObject.SetActive(false);
    }

}
