using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    public PlayerMovement movement;

    // Used to determine whether the player hit an obstacle before completing a level
    public bool playerHitObstacle = false;

    public AudioClip blockHitSoundEffect;

    private void Start()
    {
        GetComponent<AudioSource>().playOnAwake = false;
        GetComponent<AudioSource>().clip = blockHitSoundEffect;
        if (PlayerPrefs.GetInt("SFXEnabled") == 0)
        {
            GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GetComponent<AudioSource>().mute = false;
        }
    }

    void OnCollisionEnter (Collision collisionInfo)
    {
        // User hit an obstacle, restart the game. Also disables user input until restart is complete.
        if (collisionInfo.collider.tag == "Obstacle")
        {
            GetComponent<AudioSource>().Play();
            // EndTrigger reads this flag, so a crash followed by reaching the end trigger does not
            // count as completing the level.
            playerHitObstacle = true;
            // Stops forward force and steering; physics alone moves the cube until the delayed
            // reload.
            movement.enabled = false;
            FindObjectOfType<GameManager>().EndGame();
        }
    }
}
