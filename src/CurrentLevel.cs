/*
 * Shows the active scene's build index as the level number, refreshed every frame.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class CurrentLevel : MonoBehaviour
{
    public Text currentLevelText;

    void Update()
    {
        currentLevelText.text = SceneManager.GetActiveScene().buildIndex.ToString();
    }
}
