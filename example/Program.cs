// The host's part, in place of the Unity engine's player: it registers the build list, runs the
// engine stand-in's loop, reads the player's commands from standard input and prints the screen
// after each one.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each command runs game time only through Engine.Frame, in whole frames of Engine.frame. A click
/// or key press therefore takes effect in the frame that follows it, and the screen printed next
/// shows the state after that frame.
/// </summary>
public static class Program
{
    const string Commands = "commands: click NAME | volume V | toggle | hold KEY SECONDS | press KEY | touch left|right SECONDS | wait SECONDS | quit";

    public static void Main(string[] args)
    {
        // --platform sets Application.platform; a desktop player otherwise
        int option = Array.IndexOf(args, "--platform");
        // The word after --platform must name a RuntimePlatform member, such as Android, with the
        // same case, since Enum.Parse is called without ignoring case.
        Application.platform = option < 0 ? RuntimePlatform.LinuxPlayer : Enum.Parse<RuntimePlatform>(args[option + 1]);
        // Engine.Start clears objects, pending invokes, held keys and time before it builds scene
        // 0, so the first Show prints the main menu.
        Engine.Start(Scenes.BuildList());
        Console.WriteLine(Commands);
        Show();
        string line;
        // Engine.running is tested before the next line is read, so once the game calls
        // Application.Quit the host stops without waiting for input.
        while (Engine.running && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                // Empty entries are dropped, so doubled spaces still parse. A blank line gives an
                // empty array, and words[0] then throws IndexOutOfRangeException, which is caught
                // below.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // An unknown command, a bad number or key name, or a missing argument ends up
                // here, and only the command list is printed.
                Console.WriteLine(Commands);
            }
            // After a quit the screen is not printed, and the loop condition ends the game.
            if (Engine.running)
            {
                Show();
            }
        }
        Console.WriteLine("The game has ended.");
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // Shown prints the "not shown" message itself, so a null result needs no further
                // output.
                Button button = Shown(words[1]);
                if (button != null && !button.interactable)
                {
                    Console.WriteLine(button.name + " is not interactable");
                }
                else if (button != null && button.onClick == null)
                {
                    // Scenes gives Left and Right a null onClick, so they can only be driven by
                    // the touch command.
                    Console.WriteLine(button.name + " is held with the touch command");
                }
                else if (button != null)
                {
                    button.onClick();
                    // One Engine.frame of time is Round(0.02 / 0.02) = 1 frame. A scene load that
                    // the handler queues with SceneManager.LoadScene happens at the end of that
                    // frame.
                    Frames(Engine.frame);
                }
                break;
            case "volume":
            case "toggle":
                // The settings panel starts inactive and FindObjectOfType skips inactive objects,
                // so this is null until the panel is shown.
                Settings settings = Object.FindObjectOfType<Settings>();
                if (settings == null)
                {
                    Console.WriteLine("The settings are not shown");
                }
                else if (words[0] == "volume")
                {
                    // Drags the slider: its value-changed event calls Settings.setMusicVolume
                    settings.volumeSlider.value = Math.Clamp(Number(words[1]), 0f, 1f);
                    settings.setMusicVolume();
                }
                else
                {
                    settings.sfxToggle.isOn = !settings.sfxToggle.isOn;
                    // As with the slider, the toggle's handler is called explicitly after the
                    // flip.
                    settings.setSFXValue();
                }
                Frames(Engine.frame);
                break;
            case "hold":
                // Key names match without regard to case, so "hold leftarrow 1" holds LeftArrow.
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.held.Add(key);
                // The key stays in Input.held for every frame run here. For example, hold A 0.5
                // runs 25 frames with A down, and the next line releases it.
                Frames(Number(words[2]));
                Input.held.Remove(key);
                break;
            case "press":
                // Engine.Frame clears Input.pressed at its end, so GetKeyDown sees the key in
                // exactly the one frame run here.
                Input.pressed.Add(Enum.Parse<KeyCode>(words[1], true));
                Frames(Engine.frame);
                break;
            case "touch":
                // Pointer down on the Left or Right button, then up
                bool left = words[1] == "left";
                float seconds = Number(words[2]);
                // Any side other than left or right throws FormatException and the command list is
                // printed. A button that is not shown only prints its message.
                if (Shown(left ? "Left" : words[1] == "right" ? "Right" : throw new FormatException()) != null)
                {
                    // Left and Right exist only in level scenes, where the Player also carries a
                    // PlayerMovement.
                    PlayerMovement movement = Object.FindObjectOfType<PlayerMovement>();
                    (left ? (Action)movement.TouchMoveLeft : movement.TouchMoveRight)();
                    // The frames between pointer down and pointer up stand for the time the button
                    // is held.
                    Frames(seconds);
                    (left ? (Action)movement.StopMovingLeft : movement.StopMovingRight)();
                }
                break;
            case "wait":
                // For example, wait 1 runs 50 frames with no input.
                Frames(Number(words[1]));
                break;
            default:
                throw new FormatException();
        }
    }

    static float Number(string word)
    {
        // The invariant culture makes "0.5" parse as one half under any system locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Runs that much game time, 50 frames a second, unless the game quits first
    static void Frames(float seconds)
    {
        // The frame count is rounded: 0.005 s gives 0 frames, and negative time gives none.
        // Engine.running is checked on each frame, so a quit stops a long wait at once.
        for (int frame = 0; frame < Math.Round(seconds / Engine.frame) && Engine.running; frame++)
        {
            Engine.Frame();
        }
    }

    // The shown button of that name; the screen says so when there is none
    static Button Shown(string name)
    {
        // Only buttons on active objects are found, so one on a hidden panel counts as not shown.
        // When several buttons share a name, such as Back, the first one in creation order among
        // the shown panels is used.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            Console.WriteLine(name + " is not shown");
        }
        return button;
    }

    static void Show()
    {
        Console.WriteLine("== scene " + SceneManager.GetActiveScene().buildIndex);
        // Buttons are grouped under the name of the panel that Scenes attached each one to, for
        // example "[main menu] Play | Resume | Settings | Credits | Quit".
        foreach (var panel in Object.FindObjectsOfType<Button>().GroupBy(b => b.transform.parent.gameObject.name))
        {
            Console.WriteLine("[" + panel.Key + "] " + string.Join(" | ", panel.Select(b => b.name + (b.interactable ? "" : " (not interactable)"))));
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine(slider.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
        }
        foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>())
        {
            Console.WriteLine(toggle.name + ": " + (toggle.isOn ? "on" : "off"));
        }
        // Only the menu's Cube and the level's Player carry a MeshRenderer. The colour is printed
        // as red, green and blue bytes, two hex digits each.
        MeshRenderer cube = Object.FindObjectOfType<MeshRenderer>();
        if (cube != null)
        {
            Color32 colour = cube.material.color;
            Console.WriteLine("cube " + cube.transform.position + " colour " + colour.r.ToString("X2") + colour.g.ToString("X2") + colour.b.ToString("X2"));
        }
        FollowPlayer camera = Object.FindObjectOfType<FollowPlayer>();
        if (camera != null)
        {
            Console.WriteLine("camera " + camera.transform.position);
        }
        // A MusicManager must be findable in every scene. Scenes creates it only in the main menu,
        // so it has to survive scene loads.
        AudioSource music = Object.FindObjectOfType<MusicManager>().GetComponent<AudioSource>();
        Console.WriteLine("music " + (music.isPlaying ? "playing" : music.isPaused ? "paused" : "stopped") + ", volume " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
        // Each other playing source is listed by its clip name, such as the "hit" or "complete"
        // clips that Scenes gives the level's sources.
        foreach (AudioSource sound in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s != music))
        {
            Console.WriteLine("sound " + sound.clip.name + (sound.mute ? " (muted)" : ""));
        }
    }
}
