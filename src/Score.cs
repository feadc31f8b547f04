/*
 * Shows the player's forward distance, rounded to a whole number, as the score, and reloads the
 * level when it reads NaN.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class Score : MonoBehaviour
{
    public Transform player;
    public Text scoreText;

    // Update is called once per frame
    void Update()
    {
        // The "0" format rounds, so a z of 12.6 shows as 13.
        scoreText.text = player.position.z.ToString("0");

        if (scoreText.text == "NaN")
        {
            Debug.Log("Scoring error: NaN. Restarting level....");
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }


    }
}
