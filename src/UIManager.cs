/*
 * Keeps UI panels under string keys and switches between them. One way is instant: hide all
 * panels, then show one. The other way fades through FadeManager. Start shows "Home"; a key that
 * is not in listOfPanels throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour {

    public static UIManager Instance;

    [System.Serializable]
    public class PanelDetail
    {
        public string key;
        public GameObject panel;
    }

    public List<PanelDetail> listOfPanels;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ActivePanelForThisKeyWithoutFadding("Home");
    }

    void Update() {

    }

    public void ChangeUiScale(int width_height)
    {

    }
    public void ActivePanelForThisKeyWithFadding(string key)
    {
        // The first match wins when keys repeat; a null key in the list makes Equals throw.
        PanelDetail detail = listOfPanels.Find(c => c.key.Equals(key));
        if (key == "Level")
        {
            // The sound plays before the key is checked.
            SoundManager.Instance.PlayAudioSourceWithName("Button");
        }
        if (detail != null)
        {
            // The fader is activated before it is given the panel, so its effect can run.
            FadeManager.Instance.gameObject.SetActive(true);
            FadeManager.Instance.ActiveThisWithFaddingEffect(detail.panel);
        }
        else
        {
            throw new System.Exception("key does not exist");
        }
    }

    public void ActivePanelForThisKeyWithoutFadding(string key)
    {
        PanelDetail detail = listOfPanels.Find(c => c.key.Equals(key));
        if (detail != null)
        {
            // Hiding every panel first leaves only the target visible.
            InactiveAll();
            detail.panel.SetActive(true);
        }
        else
        {
            throw new System.Exception("key does not exist");
        }
    }

    public void InactiveAllWithFaddingEffect()
    {
        FadeManager.Instance.gameObject.SetActive(true);
        FadeManager.Instance.ActiveThisWithFaddingEffect(null);
    }

    public void InactiveAll()
    {
        foreach (PanelDetail item in listOfPanels)
        {
            item.panel.SetActive(false);
        }
    }

    public void InactiveAllButSuccess()
    {
        foreach (PanelDetail item in listOfPanels)
        {
            // The Success panel keeps whatever state it already had.
            if (item.key != "Success")
                item.panel.SetActive(false);
        }
    }

    void ActiveAll()
    {
        foreach (PanelDetail item in listOfPanels)
        {
            item.panel.SetActive(true);
        }
    }
}
