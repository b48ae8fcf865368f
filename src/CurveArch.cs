/*
 * Switches between a normal and a stretched arch object. Before play both are set to the stretched
 * look. Each push calls CurveArchLineEffect, which stops any earlier run and shows the normal arch
 * for three frame ends. It then returns to the stretched one if more than one dot is still waiting
 * in DotStack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CurveArch : MonoBehaviour
{
    public static CurveArch Instance;

    public GameObject gameObjectInNormalCondition;
    public GameObject gameObjectInStrachedCondition;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        EventManager.EventBeforePlay += Initialization;
    }

    void OnDisable()
    {
        EventManager.EventBeforePlay -= Initialization;
    }

    public void CurveArchLineEffect()
    {
        // Stopping first means a quick second push restarts the three-frame wait instead of
        // running two sequences at once.
        StopAllCoroutines();
        StartCoroutine(EffectCurveArchLine());
    }

    IEnumerator EffectCurveArchLine()
    {
        gameObjectInNormalCondition.SetActive(true);
        gameObjectInStrachedCondition.SetActive(false);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (DotStack.Instance.listDotStack.Count > 1)
        {
            gameObjectInNormalCondition.SetActive(false);
            gameObjectInStrachedCondition.SetActive(true);
        }
        yield return null;
    }

    void Initialization()
    {
        gameObjectInNormalCondition.SetActive(false);
        gameObjectInStrachedCondition.SetActive(true);
    }
}
