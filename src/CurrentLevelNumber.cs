/*
 * Rewrites the attached TextMesh every frame with the current level index, prefixed "NIVEAUX "
 * when the system language is French and "LEVEL " otherwise.
 */
using UnityEngine;

public class CurrentLevelNumber : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        if (Application.systemLanguage == SystemLanguage.French)
        {
            GetComponent<TextMesh>().text = "NIVEAUX " + LevelManager.currentLevelIndex.ToString();
        }
        else
        {
            GetComponent<TextMesh>().text = "LEVEL " + LevelManager.currentLevelIndex.ToString();
        }
        
    }
}
