/*
 * Reloads build index 0, the scene PlayerMovement.BackToMainMenu also returns to.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Credits : MonoBehaviour
{
    public void RestartGame()
    {
        SceneManager.LoadScene(0);
    }

}
