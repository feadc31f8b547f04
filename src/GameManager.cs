using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Per-level controller: shows touch buttons by platform, applies cube colour and sound settings,
/// and handles level completion and failure.
/// </summary>
public class GameManager : MonoBehaviour
{
    bool gameEnded = false;
    public GameObject completeLevelUI;
    public GameObject moveLeftBtn;
    public GameObject moveRightBtn;
    public GameObject pauseBtn;
    public Transform player;
    public float restartDelay = 1f;
    public int currentLevel = 1;

    public AudioClip levelCompleteSoundEffect;

    // Start is called before the first frame update
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            moveLeftBtn.SetActive(true);
            moveRightBtn.SetActive(true);
            pauseBtn.SetActive(true);
        } else
        {
            moveLeftBtn.SetActive(false);
            moveRightBtn.SetActive(false);
            pauseBtn.SetActive(false);
        }

        // Runs after the platform branch, so on WebGL it re-enables only the pause button that the
        // else branch hid.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            pauseBtn.SetActive(true);
        }

        // Change cube color if there is a user preference set
        if (PlayerPrefs.GetInt("CurrentCubeColor") == 0)
        {
            // A missing CurrentCubeColor key reads as 0, so this blue is also the default.
            player.GetComponent<MeshRenderer>().material.color = HexToColor("004CFFFF");
        }
        else if (PlayerPrefs.GetInt("CurrentCubeColor") == 1)
        {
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

        // Set up the audio source, and turn off sound effects if they are turned off in the settings menu.
        GetComponent<AudioSource>().playOnAwake = false;
        GetComponent<AudioSource>().clip = levelCompleteSoundEffect;
        // A missing SFXEnabled key also reads as 0 and mutes; Settings writes 1 when the key is
        // absent.
        if (PlayerPrefs.GetInt("SFXEnabled") == 0)
        {
            GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GetComponent<AudioSource>().mute = false;
        }
    }


    // Called when the user triggers the level end trigger. Shows the complete UI box,
    // and updates the CurrentLevelScene user preference.
    public void CompleteLevel()
    {
        Debug.Log("Level complete.");
        GetComponent<AudioSource>().Play();
        
        // Saves the next scene's build index as the resume point; Menu compares it with maxLevels
        // to treat the game as finished.
        PlayerPrefs.SetInt("CurrentLevelScene", SceneManager.GetActiveScene().buildIndex + 1);
        completeLevelUI.SetActive(true);
    }

    // Restart the current level, if the user hits an obstacle.
    public void EndGame()
    {
        // Several hits, or a fall that repeats every physics step, schedule only one restart; the
        // flag resets when the scene reloads.
        if (gameEnded == false)
        {
            Debug.Log("Level failed!");
            gameEnded = true;
            // Invoke adds delay between the player death sound, and restarting the scene.
            Invoke("Restart", restartDelay);
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the restart without a compile error.
    /// </summary>
    void Restart()
    {
        Debug.Log("Restarting game...");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Reads only the first six characters as RRGGBB, ignores any alpha digits and forces alpha to
    /// 255. Example: "FF8E00FF" gives (255, 142, 0, 255). Throws on fewer than six characters or on
    /// non-hex digits.
    /// </summary>
    Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}
