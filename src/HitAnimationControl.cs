/*
 * Plays a one-shot hit effect on enable: shrinks to 0.2 scale while fading the sprite out over
 * half a second, then destroys the object.
 */
using UnityEngine;
using DG.Tweening;

public class HitAnimationControl : MonoBehaviour
{

    void OnEnable()
    {
        transform.DOScale(0.2f, 0.5f);
        gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).OnComplete(() =>
        {
            Destroy(gameObject);
        });

    }

	void Start () {
		
	}
    
	void Update () {
		
	}
}
