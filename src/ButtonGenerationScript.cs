/*
 * Arranges totalLevels copies of the levelButton prefab evenly on a circle around parentPanel and
 * locks each one whose number is above LevelLockManager's count of levels crossed. The first
 * enable of any instance builds the ring. Later enables destroy the panel's children, rebuild the
 * ring and apply the lock state again. A button's level number is kept only in its GameObject
 * name, which ButtonSetup parses back. The prefab needs a Text at child 0, a lock at child 1 and a
 * ButtonSetup component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonGenerationScript : MonoBehaviour {

    public GameObject levelButton;
    public GameObject parentPanel;
    public int totalLevels = 10 ;
    public float radius = 1.0f;
    public float levelButtonWidth = 1.0f;
    public float levelButtonHeight = 1.0f;
    public Sprite levelLockSprite;
    /// <summary>
    /// Filled in build order, so index 0 holds the highest level number; it is cleared before each
    /// rebuild.
    /// </summary>
    public List<GameObject> myLevels =  new List<GameObject>();
   
    /// <summary>
    /// Static, so it is shared by every instance for the life of the app; only the very first
    /// enable skips the teardown.
    /// </summary>
    public static bool once = false;

    void Start()
    {
        
    }
    void OnEnable()
    {
        transform.eulerAngles = Vector3.zero;


        if(once == false)
        {
            once = true;
            Initialization();
        }
        else
        {
            foreach (Transform child in parentPanel.transform)
            {
                Destroy(child.gameObject);
            }
            myLevels.Clear();

            Initialization();

            for (int i = 0; i < totalLevels; i++)
            {

                string buttonName = myLevels[i].name;


                // Drops the 15 characters of "Level - Button ", so "Level - Button 7" gives
                // levelID 7.
                string levelNumber = buttonName.Substring(15, buttonName.Length - 15);
                levelNumber = levelNumber.Trim();
                int levelID = int.Parse(levelNumber);
                // update only the locks

                ButtonSetup buttonSetup = myLevels[i].GetComponent<ButtonSetup>();
                // With 3 levels crossed, levels 1 to 3 show their number and take clicks, and
                // level 4 and above show the lock.
                if (levelID <=  LevelLockManager.instance.getNumberOfLevelsCrossed())
                {
                    buttonSetup.myText.SetActive(true);
                    buttonSetup.myButton.enabled = true;
                    buttonSetup.myLock.SetActive(false);
                    
                }

                else
                {
                    buttonSetup.myButton.enabled = false;
                    buttonSetup.myText.SetActive(false);
                    buttonSetup.myLock.SetActive(true);
                }

            }

        }        
        

    }

    void Initialization()
    {
        // The identity rotation keeps the panel from turning the world-space offsets computed
        // below.
        parentPanel.transform.rotation = Quaternion.identity;

        // With 10 levels the gap is 36 degrees; with 0 levels the loop never runs.
        float gapAngle = 360.0f / totalLevels  ;
        float angleToRotateByForText = 0.0f;
        for (int i = 0; i < totalLevels; ++i)             
        {
            GameObject levelToAdd = Instantiate(levelButton);
            
            levelToAdd.name = "Level - Button " + (totalLevels  - i);
            myLevels.Add(levelToAdd);

            // rotating the object texts 

            // 0 have Texts , 1 have locks 
            Button levelsButton = levelToAdd.GetComponent<Button>();
           
            // A locked button has its lock child turned to match, its text hidden and its Button
            // disabled.
            if( (totalLevels - i)  > LevelLockManager.instance.getNumberOfLevelsCrossed())
            {
                Transform toRotate1 = levelToAdd.transform.GetChild(1);
                toRotate1.eulerAngles = new Vector3(toRotate1.eulerAngles.x, toRotate1.eulerAngles.y, toRotate1.eulerAngles.z + angleToRotateByForText);
                // disbaling the texts 
                levelToAdd.transform.GetChild(0).gameObject.SetActive(false);
                levelsButton.enabled = false;

            }

            else
            {
                levelToAdd.transform.GetChild(1).gameObject.SetActive(false);
            }

            // The turn grows by gapAngle per button, so i = 0 is not turned and i = 1 is turned 36
            // degrees when there are 10 levels.
            Transform toRotate = levelToAdd.transform.GetChild(0);
            toRotate.eulerAngles = new Vector3(toRotate.eulerAngles.x, toRotate.eulerAngles.y, toRotate.eulerAngles.z + angleToRotateByForText);
      
            Text levelInnerText = toRotate.gameObject.GetComponent<Text>();
            levelInnerText.text = "" + (totalLevels  - i);


            Vector3 pos = new Vector3();
            RectTransform rt = levelToAdd.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(levelButtonWidth, levelButtonHeight);
           

            // With 10 levels the highest level sits at 36 degrees and level 1 at 360 degrees, on
            // the positive x axis, so the levels rise clockwise.
            pos.x = Mathf.Cos((i + 1) * gapAngle * Mathf.Deg2Rad) * radius;
            pos.y = Mathf.Sin((i + 1) * gapAngle * Mathf.Deg2Rad) * radius;
            pos.z = 0.0f;

            levelToAdd.transform.position = pos + parentPanel.transform.position;

            // Parenting after placement keeps the world position that was just set.
            levelToAdd.transform.SetParent(parentPanel.transform);

            levelToAdd.SetActive(true);
            angleToRotateByForText += gapAngle;
        }
    }


}
