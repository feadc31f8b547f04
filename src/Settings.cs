using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Settings screen: loads and saves volume, the SFX toggle and the cube colour, and previews the
/// colour on its cube.
/// </summary>
public class Settings : MonoBehaviour
{
    public GameObject backBtn;
    public Transform player;
    public Slider volumeSlider;
    public Toggle sfxToggle;

    void Start()
    {
        // Load in the music volume user preferences
        volumeSlider.value = PlayerPrefs.GetFloat("CurrentGameVolume");

        // Create a new CurrentCubeColor user preference if it doesn't already exist, and set it to "blue"
        if (!PlayerPrefs.HasKey("CurrentCubeColor"))
        {
            Debug.Log("No cube color set. Setting to blue...");
            // GetInt already returns 0 for a missing key; writing it makes the key exist.
            PlayerPrefs.SetInt("CurrentCubeColor", 0);
        }

        // Create a new SFXEnabled user preference if it doesn't already exist, and set it to "enabled"
        if (!PlayerPrefs.HasKey("SFXEnabled"))
        {
            Debug.Log("No value set for key SFXEnabled. Setting to 1...");
            // Without this, a missing key reads as 0, which GameManager and PlayerCollision treat
            // as muted.
            PlayerPrefs.SetInt("SFXEnabled", 1);
        }
        
        // Load the current SFX setting value, and update toggle switch for the UI
        if (PlayerPrefs.GetInt("SFXEnabled") == 0)
        {
            // The toggle is inverted against the key: on means sound effects are off, stored as
            // SFXEnabled 0.
            sfxToggle.isOn = true;
        } else
        {
            sfxToggle.isOn = false;
        }

        // Change the color of the cube on the settings menu based on the saved user preference
        if (PlayerPrefs.GetInt("CurrentCubeColor") == 1)
        {
            // No branch for 0, so with blue chosen the cube keeps its material's colour on entry.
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
    }

    // Goes back to the main menu when called
    public void backToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    // Called when the user clicks on the SFX toggle switch
    public void setSFXValue()
    {
        // Toggle on stores 0 (muted), matching the inverted mapping in Start.
        if (sfxToggle.isOn)
        {
            PlayerPrefs.SetInt("SFXEnabled", 0);
        } else
        {
            PlayerPrefs.SetInt("SFXEnabled", 1);
        }
    }

    // Called when the user changes the music volume slider
    public void setMusicVolume()
    {
        // Save the new music volume to the "CurrentGameVolume" user preference, and update the actual game volume
        PlayerPrefs.SetFloat("CurrentGameVolume", volumeSlider.value);
        // AudioListener.volume is global, so this scales sound effects as well as the music.
        AudioListener.volume = volumeSlider.value;
    }

    // Called when the user selects the blue cube color inside the Settings menu
    public void setCubeColorBlue()
    {
        Debug.Log("Setting cube color to blue...");
        // Colour codes 0 to 4 must match the branches in GameManager.Start, Menu.Setup and
        // Settings.Start.
        PlayerPrefs.SetInt("CurrentCubeColor", 0);
        player.GetComponent<MeshRenderer>().material.color = HexToColor("004CFFFF");
    }

    // Called when the user selects the red cube color inside the Settings menu
    public void setCubeColorRed()
    {
        Debug.Log("Setting cube color to red...");
        PlayerPrefs.SetInt("CurrentCubeColor", 1);
        player.GetComponent<MeshRenderer>().material.color = Color.red;
    }

    // Called when the user selects the green cube color inside the Settings menu
    public void setCubeColorGreen()
    {
        Debug.Log("Setting cube color to green...");
        PlayerPrefs.SetInt("CurrentCubeColor", 2);
        player.GetComponent<MeshRenderer>().material.color = HexToColor("0FCA00FF");
    }

    // Called when the user selects the orange cube color inside the Settings menu
    public void setCubeColorOrange()
    {
        Debug.Log("Setting cube color to orange...");
        PlayerPrefs.SetInt("CurrentCubeColor", 3);
        player.GetComponent<MeshRenderer>().material.color = HexToColor("FF8E00FF");
    }

    // Called when the user selects the purple cube color inside the Settings menu
    public void setCubeColorPurple()
    {
        Debug.Log("Setting cube color to purple...");
        PlayerPrefs.SetInt("CurrentCubeColor", 4);
        player.GetComponent<MeshRenderer>().material.color = HexToColor("A700FFFF");
    }

    // Converts a hex string value to RGBA (used for changing the color of the cube)
    Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

}
