using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Main menu controller: save detection, quit button by platform, music volume, menu cube colour,
/// difficulty choice and scene loading.
/// </summary>
public class Menu : MonoBehaviour
{
    public GameObject quitBtn;
    public GameObject confirmNewGameUI;
    public GameObject difficultySelectorUI;
    public GameObject mainMenuUI;
    public GameObject creditsUI;
    public GameObject settingsUI;
    public Transform player;
    public Button resumeGameBtn;

    /// <summary>
    /// A saved CurrentLevelScene equal to this means the game is finished; Setup and StartGame both
    /// treat that like having no save.
    /// </summary>
    private int maxLevels = 46;

    // Start is called before the first frame update
    void Start()
    {
        Setup();
    }

    public void Setup()
    {
        // Disable the resume game button if the game is already completed, or if the user has never played before
        if (PlayerPrefs.GetInt("CurrentLevelScene") == maxLevels || !PlayerPrefs.HasKey("CurrentLevelScene"))
        {
            resumeGameBtn.interactable = false;
        } else
        {
            resumeGameBtn.interactable = true;
        }

        // Hide the quit game button if the game is currently being played on mobile or on WebGL
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WebGLPlayer)
        {
            quitBtn.SetActive(false);
        } else
        {
            quitBtn.SetActive(true);
        }

        // Set the background music volume to a user preference, or max volume if no preference exists
        if (!PlayerPrefs.HasKey("CurrentGameVolume"))
        {
            // Storing the default here means later reads of CurrentGameVolume, such as the
            // Settings slider, get 1 instead of 0.
            PlayerPrefs.SetFloat("CurrentGameVolume", 1f);
            AudioListener.volume = 1f;
        } else
        {
            AudioListener.volume = PlayerPrefs.GetFloat("CurrentGameVolume");
        }

        // Change the color of the cube on the main menu based on the saved user preference
        if (PlayerPrefs.GetInt("CurrentCubeColor") == 1)
        {
            // Colour code 0 has no branch here, so for blue the menu cube keeps its material's
            // colour.
            player.GetComponent<MeshRenderer>().material.color = Color.red;
        }
        else if (PlayerPrefs.GetInt("CurrentCubeColor") == 2)
        {
            player.GetComponent<MeshRenderer>().material.color = HexToColor("0FCA00FF");
        }
        else if (PlayerPrefs.GetInt("CurrentCubeColor") == 3)
        {
            player.GetComponent<MeshRenderer>().material.color = HexToColor("FF8E00FF");
        }
        else if (PlayerPrefs.GetInt("CurrentCubeColor") == 4)
        {
            player.GetComponent<MeshRenderer>().material.color = HexToColor("A700FFFF");
        }

        // Stop the background music from playing if it is still running
        FindObjectOfType<MusicManager>().Stop();
    }

    // Called when user clicks the Easy button in the difficulty selector UI
    public void SetDifficulty_Easy()
    {
        // Codes 0, 1 and 2 are read by PlayerMovement.Start; any other value is reset there to 1.
        PlayerPrefs.SetInt("GameDifficulty", 0);
        Debug.Log("Setting game difficulty to EASY");
        StartNewGame();
    }

    // Called when user clicks the Normal button in the difficulty selector UI
    public void SetDifficulty_Normal()
    {
        PlayerPrefs.SetInt("GameDifficulty", 1);
        Debug.Log("Setting game difficulty to NORMAL");
        StartNewGame();
    }

    // Called when user clicks the Insane button in the difficulty selector UI
    public void SetDifficulty_Insane()
    {
        PlayerPrefs.SetInt("GameDifficulty", 2);
        Debug.Log("Setting game difficulty to INSANE");
        StartNewGame();
    }

    // Shows the difficulty selector UI, or asks for confirmation if a saved game would be overwritten
    public void StartGame()
    {
        // Show the UI to confirm new game if the player has already played the game before
        if (PlayerPrefs.GetInt("CurrentLevelScene") == maxLevels || !PlayerPrefs.HasKey("CurrentLevelScene"))
        {
            // No save, or a finished game, leaves nothing to overwrite, so skip the confirmation
            // and go straight to difficulty selection.
            setDifficultySelectorUIActive();
        } else
        {
            confirmNewGameUI.SetActive(true);
        }
    }

    // Shows the difficulty selector UI if it is not already visible
    public void setDifficultySelectorUIActive()
    {
        difficultySelectorUI.SetActive(true);
        mainMenuUI.SetActive(false);
        confirmNewGameUI.SetActive(false);
    }

    // Closes the difficulty selector UI if it is visible
    public void setDifficultySelectorUIInactive()
    {
        difficultySelectorUI.SetActive(false);
        mainMenuUI.SetActive(true);
        confirmNewGameUI.SetActive(false);
    }

    // Called from the difficulty buttons or when the user confirms to start a new game
    public void StartNewGame()
    {
        Debug.Log("Starting new game...");
        // LoadScene takes effect on the next frame, so the save and the music call below still run
        // in the menu scene. The target is level 1 only while the menu is scene 0.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        // Overwrites any saved progress with the first level.
        PlayerPrefs.SetInt("CurrentLevelScene", 1);

        // Start the background music
        FindObjectOfType<MusicManager>().Play();
    }

    public void CancelStartNewGame()
    {
        // Only hides the confirmation panel; the main menu under it stays as it was.
        confirmNewGameUI.SetActive(false);
    }

    // Resume the game from the last played level if the user has already played the game
    public void ResumeGame()
    {
        // Start the game from the first level if there is no CurrentLevelScene user preference
        if (!PlayerPrefs.HasKey("CurrentLevelScene"))
        {
            Debug.Log("Int does not exist. Loading first level.");
            // Same target as StartNewGame, but no CurrentLevelScene is written.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

            // Start the background music
            FindObjectOfType<MusicManager>().Play();
        } 
        // Continue the game from the last played level
        else
        {
            Debug.Log("Resuming game. Loading saved level: " + PlayerPrefs.GetInt("CurrentLevelScene"));
            // Loads whatever build index CompleteLevel or StartNewGame stored last, with no range
            // check.
            SceneManager.LoadScene(PlayerPrefs.GetInt("CurrentLevelScene"));

            // Start the background music
            FindObjectOfType<MusicManager>().Play();
        }
    }

    // Quits the game, and closes the application. Does nothing when playing in the editor.
    public void QuitGame()
    {
        Application.Quit();
    }

    // Hides the main menu UI and shows the settings UI
    public void ShowSettings()
    {
        mainMenuUI.SetActive(false);
        settingsUI.SetActive(true);
    }
    
    // Hides the settings menu UI and shows the main menu UI
    public void HideSettings()
    {
        settingsUI.SetActive(false);
        mainMenuUI.SetActive(true);
    }

    // Hides the main menu UI and shows the credits UI
    public void ShowCredits()
    {
        mainMenuUI.SetActive(false);
        creditsUI.SetActive(true);
    }

    // Hides the credits UI and shows the main menu UI
    public void HideCredits()
    {
        creditsUI.SetActive(false);
        mainMenuUI.SetActive(true);
    }

    // Called when the user hits the "continue" button on the confirmation UI for starting a new game
    public void continueEraseNewGame()
    {
        // Starting a new game will start from the first level and save the progress
        StartNewGame();
    }

    // Converts a hex string value to RGBA (used for changing the color of the cube)
    Color HexToColor(string hex)
    {
        // Same conversion as in GameManager and Settings; the three copies and their colour
        // strings must stay in step.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}
