using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    bool gamePaused = false;
    public Rigidbody rb;

    /// <summary>
    /// Inspector defaults only; Start overwrites both on every path from GameDifficulty.
    /// </summary>
    public float forwardForce = 8000f;
    public float sidewaysForce = 110f;
    string gameDifficultyString = String.Empty;

    [HideInInspector]
    public bool grounded = true;
    public GameObject pauseMenuUI;
    public Text pauseMenuLevelText;

    // Used to track whether the mobile "left" button is being pressed
    private bool touchLeftBtnPressed = false;

    // Used to track whether the mobile "right" button is being pressed
    private bool touchRightBtnPressed = false;

    // Start is called before the first frame update
    void Start()
    {
        // Set the game difficuly based upon the user settings
        if (PlayerPrefs.GetInt("GameDifficulty") == 0)
        {
            Debug.Log("Game difficulty is currently set to EASY");
            gameDifficultyString = "EASY";
            // In FixedUpdate Time.deltaTime is the fixed step. With 0.02 s, 6500 adds 130 of
            // forward force per step, and INSANE's 9000 adds 180.
            forwardForce = 6500f;
            sidewaysForce = 90f;
        }
        else if (PlayerPrefs.GetInt("GameDifficulty") == 1)
        {
            Debug.Log("Game difficulty is currently set to NORMAL");
            gameDifficultyString = "NORMAL";
            forwardForce = 8000f;
            sidewaysForce = 95f;
        }
        else if (PlayerPrefs.GetInt("GameDifficulty") == 2)
        {
            Debug.Log("Game difficulty is currently set to INSANE");
            gameDifficultyString = "INSANE";
            forwardForce = 9000f;
            sidewaysForce = 110f;
        }
        else
        {
            // A missing key reads as 0 (EASY), so this branch runs only for stored values other
            // than 0, 1 or 2.
            Debug.Log("ERROR: For some reason, the game difficulty was never set. Setting to normal...");
            PlayerPrefs.SetInt("GameDifficulty", 1);
            gameDifficultyString = "NORMAL";
            forwardForce = 8000f;
            sidewaysForce = 95f;
        }

        // Display the current level in the pause menu
        Scene scene = SceneManager.GetActiveScene();

        // Don't change the pause menu text if the target level is the main menu
        if (scene.buildIndex != 0)
        {
            // Uses the same build-index-as-level-number rule as CurrentLevel.
            pauseMenuLevelText.text = "LEVEL " + SceneManager.GetActiveScene().buildIndex.ToString() + " (" + gameDifficultyString + ")";
        } 
    }

    // Called every frame
    void Update()
    {
        // User hit escape key, pause or unpause the game
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("User hit escape. Pausing game.");
            // Update still runs at timeScale 0, so a second Escape press goes through the toggle's
            // else branch and resumes.
            PauseGame();
        }
    }

    // Used for updating physics
    void FixedUpdate()
    {
        // Add forward force to the RigidBody
        rb.AddForce(0, 0, forwardForce * Time.deltaTime);
        
        // User clicked on the mobile "left" button
        if (touchLeftBtnPressed == true)
        {
            // Touch buttons only set flags; polling them here keeps pushing every physics step
            // while a button is held, not just on press.
            MoveLeft();
        }

        // User clicked on the mobile "right" button
        if (touchRightBtnPressed == true)
        {
            MoveRight();
        }

        // Right force
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            if (gamePaused == false)
            {
                // VelocityChange ignores mass: each step adds sidewaysForce × step to x speed,
                // e.g. 95 × 0.02 = 1.9 units/s on NORMAL.
                rb.AddForce(sidewaysForce * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
            }
        }

        // Left force
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            if (gamePaused == false)
            {
                rb.AddForce(-sidewaysForce * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
            }
        }

        // If the player falls off the level, restart the game.
        if (rb.position.y < -1f)
        {
            // Fires every physics step while below -1; GameManager's gameEnded flag keeps this to
            // a single restart.
            FindObjectOfType<GameManager>().EndGame();
        }
    }

    // Pauses or unpauses the game depending upon the current state of the game.
    public void PauseGame()
    {
        if (gamePaused == false)
        {
            // FixedUpdate does not run at timeScale 0, so forward force and physics stop while
            // paused.
            Time.timeScale = 0f;

            // Pause the background music
            FindObjectOfType<MusicManager>().Pause();
            pauseMenuUI.SetActive(true);
            gamePaused = true;
        }
        else
        {
            Time.timeScale = 1f;

            // Start the background music
            FindObjectOfType<MusicManager>().Play();
            pauseMenuUI.SetActive(false);
            gamePaused = false;
        }
    }

    // Unpauses the current game
    public void UnpauseGame()
    {
        // Always resumes whatever the current state, unlike PauseGame, which toggles.
        Time.timeScale = 1f;

        // Start the background music
        FindObjectOfType<MusicManager>().Play();
        pauseMenuUI.SetActive(false);
        gamePaused = false;
    }

    // Restarts the current level when called
    public void Retry()
    {
        pauseMenuUI.SetActive(false);
        // timeScale is global and survives scene loads, so it must be back at 1 before reloading
        // or the level would start frozen.
        Time.timeScale = 1f;
        gamePaused = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        // Start the background music
        FindObjectOfType<MusicManager>().Play();
    }

    // Goes back to the main menu when called
    public void BackToMainMenu()
    {
        pauseMenuUI.SetActive(false);
        // Reset for the same reason as in Retry, before the menu scene loads.
        Time.timeScale = 1f;
        gamePaused = false;

        // Stop the "ingame" background music
        FindObjectOfType<MusicManager>().Stop();
        SceneManager.LoadScene(0);
    }

    // Moves the player left
    public void MoveLeft()
    {
        if (gamePaused == false)
        {
            rb.AddForce(-sidewaysForce * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
        }
    }

    // Moves the player right
    public void MoveRight()
    {
        if (gamePaused == false)
        {
            rb.AddForce(sidewaysForce * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
        }
    }

    // Called when mobile left button is not being pressed (used for old input system)
    public void StopMovingLeft()
    {
        // Press and release events set and clear a held flag that FixedUpdate turns into force.
        touchLeftBtnPressed = false;
    }

    // Called when mobile left button is being pressed (used for old input manager)
    public void TouchMoveLeft()
    {
        touchLeftBtnPressed = true;
    }

    // Called when mobile right button is not being pressed (used for old input manager)
    public void StopMovingRight()
    {
        touchRightBtnPressed = false;
    }

    // Called when mobile right button is being pressed (used for old input manager)
    public void TouchMoveRight()
    {
        touchRightBtnPressed = true;
    }
}
