/*
 * Builds and styles a grid of level-select buttons. Awake clones the ButtonLevel template until
 * there are numberOfLevels buttons under this object. OnEnable then walks children 1 through
 * numberOfLevels and numbers each ButtonControl. It paints each button as passed, current or
 * locked from LevelLockManager's crossed count, applies grid tweaks for certain screens, and
 * shifts the container so later progress is in view. Unity runs Awake before OnEnable on the same
 * object, so the clones exist when the loop reads them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCreateAndControl : MonoBehaviour {
	[SerializeField]
	public Button ButtonLevel;
    public int numberOfLevels;

    public Sprite normalButtonImage, lockLevelImage, CurrentLevelImage;
    public Color currentLevelTextColor;

    void Awake(){
		ButtonLevel.name = "Level- 1";
        ButtonLevel.transform.GetChild(0).GetComponent<Text>().text = "1";

		// Starts at 1 because the template itself is level 1, so numberOfLevels - 1 clones are
		// made; with numberOfLevels of 1 or less none are.
		for (int i = 1; i < numberOfLevels; i++) {
			Button go_button = Instantiate (ButtonLevel);
			// Passing false keeps the clone's local layout values rather than its world position,
			// so the grid layout group places it like the template.
			go_button.transform.SetParent (this.gameObject.transform, false);

			go_button.name = "Level- " + (i + 1).ToString();
		}
	}

    void OnEnable()
    {
        int levelsInARow = 24;
        float factor = 4.0f;
        if (SystemInfo.deviceName.Contains("iPad"))
        {
            RectTransform rTrans = this.gameObject.GetComponent<RectTransform>();

            rTrans.sizeDelta = new Vector2(rTrans.sizeDelta.x, 4500f);
            this.gameObject.GetComponent<GridLayoutGroup>().padding.left = 85;
            levelsInARow = 36;
            factor = 6.0f;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Screen.width == 1125)
            {
                this.gameObject.GetComponent<GridLayoutGroup>().padding.left = 90;
                this.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(150f, 150f);
                levelsInARow = 28;
                RectTransform rTrans = this.gameObject.GetComponent<RectTransform>();
                rTrans.sizeDelta = new Vector2(rTrans.sizeDelta.x, 5700f);
                
            }
        }
        
        // Child i is styled as level i, so the object needs at least numberOfLevels + 1 children;
        // child 0 is not touched here. With a crossed count of 5, levels 1 to 4 get the normal
        // sprite with white text, 5 gets the current sprite and colour, and 6 onward are locked
        // with their label hidden.
        for (int i = 1; i <= numberOfLevels; i++)
        { 
            transform.GetChild(i).GetComponent<ButtonControl>().levelIndex = i;
            if (i < LevelLockManager.instance.getNumberOfLevelsCrossed())
            {
                transform.GetChild(i).GetComponent<Image>().sprite = normalButtonImage;
                transform.GetChild(i).GetChild(0).GetComponent<Text>().text = i.ToString();
                transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                transform.GetChild(i).GetChild(0).GetComponent<Text>().color = Color.white;
            }
            else if (i == LevelLockManager.instance.getNumberOfLevelsCrossed())
            {
                transform.GetChild(i).GetComponent<Image>().sprite = CurrentLevelImage;
                transform.GetChild(i).GetChild(0).GetComponent<Text>().text = i.ToString();
                transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                transform.GetChild(i).GetChild(0).GetComponent<Text>().color = currentLevelTextColor;
            }
            else
            {
                transform.GetChild(i).GetComponent<Image>().sprite = lockLevelImage;
                transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
            
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Screen.width == 1125)
                {
                    transform.GetChild(i).GetChild(0).localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
            }

        }
        float newPosX = 0.0f;

        // The container's vertical anchored position moves only once progress passes levelsInARow.
        // Example: 40 crossed with the default factor 4 gives 40 / 4 × 180 = 1800; at 24 or fewer
        // it stays 0. The int is divided by a float, so no rounding down occurs.
        if (LevelLockManager.instance.getNumberOfLevelsCrossed() > levelsInARow)
        {
            newPosX = (LevelLockManager.instance.getNumberOfLevelsCrossed() / factor) * 180f;
            
        }

        RectTransform rTrans_2 = this.gameObject.GetComponent<RectTransform>();
        rTrans_2.anchoredPosition = new Vector3(0f, newPosX);
    }
    
    void Start () {
		
	}
	
	void Update () {
		
	}
}
