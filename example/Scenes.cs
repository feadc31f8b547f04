// The build list, built in code in place of the engine's scene files: scene 0 the main menu,
// scenes 1-45 the levels, scene 46 the end credits.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders only create and wire objects. Engine.Load runs a builder after destroying objects that
/// are not kept, then runs Awake and Start on the new scripts, so every field set here is in place
/// before any script runs.
/// </summary>
public static class Scenes
{
    public static List<Action> BuildList()
    {
        // The position in the list is the build index that SceneManager.LoadScene takes.
        List<Action> scenes = new List<Action> { MainMenu };
        for (int level = 1; level <= 45; level++)
        {
            // The same Level builder fills indices 1 to 45, so every level has the same track and
            // the levels differ only in build index.
            scenes.Add(Level);
        }
        // EndCredits lands at index 46, one past the last level.
        scenes.Add(EndCredits);
        return scenes;
    }

    static void MainMenu()
    {
        // The music comes first, since Menu.Setup stops the music that MusicManager.Start sets up
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().backgroundMusic = new AudioClip { name = "music" };
        // The Cube is a bare MeshRenderer object and serves as the player for both Menu and
        // Settings; Show prints its position and colour.
        Transform cube = new GameObject("Cube").AddComponent<MeshRenderer>().transform;
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        menu.player = cube;
        // Only the main menu panel starts shown. The other panels stay inactive, with their
        // buttons and scripts invisible to FindObjectsOfType, until something calls
        // SetActive(true) on them.
        menu.mainMenuUI = Panel("main menu", true);
        Button(menu.mainMenuUI, "Play", menu.StartGame);
        menu.resumeGameBtn = Button(menu.mainMenuUI, "Resume", menu.ResumeGame);
        Button(menu.mainMenuUI, "Settings", menu.ShowSettings);
        Button(menu.mainMenuUI, "Credits", menu.ShowCredits);
        menu.quitBtn = Button(menu.mainMenuUI, "Quit", menu.QuitGame).gameObject;
        menu.confirmNewGameUI = Panel("confirm new game", false);
        Button(menu.confirmNewGameUI, "Continue", menu.continueEraseNewGame);
        Button(menu.confirmNewGameUI, "Cancel", menu.CancelStartNewGame);
        menu.difficultySelectorUI = Panel("difficulty selector", false);
        Button(menu.difficultySelectorUI, "Easy", menu.SetDifficulty_Easy);
        Button(menu.difficultySelectorUI, "Normal", menu.SetDifficulty_Normal);
        Button(menu.difficultySelectorUI, "Insane", menu.SetDifficulty_Insane);
        Button(menu.difficultySelectorUI, "Back", menu.setDifficultySelectorUIInactive);
        // The Settings script sits on the settings panel
        menu.settingsUI = Panel("settings", false);
        // Settings sits on the inactive panel, so Activate gives it no Awake or Start until the
        // panel is first shown.
        Settings settings = menu.settingsUI.AddComponent<Settings>();
        settings.player = cube;
        settings.volumeSlider = Add<Slider>(menu.settingsUI, "volume");
        settings.sfxToggle = Add<Toggle>(menu.settingsUI, "sound effects off");
        Button(menu.settingsUI, "Blue", settings.setCubeColorBlue);
        Button(menu.settingsUI, "Red", settings.setCubeColorRed);
        Button(menu.settingsUI, "Green", settings.setCubeColorGreen);
        Button(menu.settingsUI, "Orange", settings.setCubeColorOrange);
        Button(menu.settingsUI, "Purple", settings.setCubeColorPurple);
        // The settings, difficulty and credits panels each have their own Back button; which one a
        // click reaches depends on which panel is shown.
        settings.backBtn = Button(menu.settingsUI, "Back", settings.backToMainMenu).gameObject;
        menu.creditsUI = Panel("credits", false);
        Button(menu.creditsUI, "Back", menu.HideCredits);
    }

    static void Level()
    {
        // The track: a ground strip, an obstacle straight ahead, the end across it, and behind the
        // end a wall that stops the cube once the level is complete
        Box("Ground", new Vector3(0f, 0f, 65f), new Vector3(15f, 1f, 130f));
        // The obstacle spans x from -1.5 to 1.5. The sweep's reach is 0.5 + 1.5, so the player
        // hits it unless its centre is more than 2 off to either side when it reaches z 60.
        Box("Obstacle", new Vector3(0f, 1f, 60f), new Vector3(3f, 1f, 1f)).gameObject.tag = "Obstacle";
        Collider end = Box("End", new Vector3(0f, 1f, 120f), new Vector3(15f, 3f, 1f));
        // As a trigger, End never blocks; the first step that touches it sends OnTriggerEnter to
        // its EndTrigger, passing the player's collider.
        end.isTrigger = true;
        end.gameObject.AddComponent<EndTrigger>();
        // The wall's near face is at z 125.5, so the blocked player stops with its centre at about
        // 125.
        Box("Wall", new Vector3(0f, 1f, 126f), new Vector3(15f, 3f, 1f));

        GameObject player = Box("Player", new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 1f)).gameObject;
        player.tag = "Player";
        Rigidbody body = player.AddComponent<Rigidbody>();
        // Each 0.02 s step multiplies velocity by 1 - 4 × 0.02 = 0.92 before the move.
        body.drag = 4f;
        player.AddComponent<MeshRenderer>();
        player.AddComponent<AudioSource>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.rb = body;
        PlayerCollision collision = player.AddComponent<PlayerCollision>();
        collision.movement = movement;
        collision.blockHitSoundEffect = new AudioClip { name = "hit" };
        FollowPlayer camera = new GameObject("Camera").AddComponent<FollowPlayer>();
        camera.player = player.transform;
        camera.offset = new Vector3(0f, 1f, -5f);

        GameObject managerObject = new GameObject("GameManager");
        managerObject.AddComponent<AudioSource>();
        GameManager manager = managerObject.AddComponent<GameManager>();
        manager.player = player.transform;
        manager.levelCompleteSoundEffect = new AudioClip { name = "complete" };
        GameObject touch = Panel("touch buttons", true);
        // Left and Right are held with the touch command, not clicked
        manager.moveLeftBtn = Button(touch, "Left", null).gameObject;
        manager.moveRightBtn = Button(touch, "Right", null).gameObject;
        manager.pauseBtn = Button(touch, "Pause", movement.PauseGame).gameObject;
        manager.completeLevelUI = Panel("level complete", false);
        // LevelComplete lives on the hidden level complete panel, so its Awake and Start run only
        // once that panel is shown.
        Button(manager.completeLevelUI, "Next", manager.completeLevelUI.AddComponent<LevelComplete>().LoadNextLevel);

        Score score = new GameObject("Score").AddComponent<Score>();
        score.player = player.transform;
        score.scoreText = Add<Text>(score.gameObject, "score");
        CurrentLevel level = new GameObject("CurrentLevel").AddComponent<CurrentLevel>();
        level.currentLevelText = Add<Text>(level.gameObject, "level");
        movement.pauseMenuUI = Panel("pause menu", false);
        movement.pauseMenuLevelText = Add<Text>(movement.pauseMenuUI, "pause menu level");
        Button(movement.pauseMenuUI, "Resume", movement.UnpauseGame);
        Button(movement.pauseMenuUI, "Retry", movement.Retry);
        Button(movement.pauseMenuUI, "Menu", movement.BackToMainMenu);
    }

    static void EndCredits()
    {
        GameObject panel = Panel("end credits", true);
        Button(panel, "Restart", panel.AddComponent<Credits>().RestartGame);
    }

    static GameObject Panel(string name, bool shown)
    {
        GameObject panel = new GameObject(name);
        // Hiding a panel hides every child as well, because activeInHierarchy checks each parent.
        panel.SetActive(shown);
        return panel;
    }

    static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject child = new GameObject(name);
        // The parent link lets a hidden panel hide its children, and lets Show group buttons by
        // the panel's name.
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    static Button Button(GameObject panel, string name, Action onClick)
    {
        Button button = Add<Button>(panel, name);
        // A null onClick is allowed; Program reports such a button as held with the touch command.
        button.onClick = onClick;
        return button;
    }

    // A box collider at that place, of that size
    static Collider Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        // Step reads this size both to sweep the body's own box and to test it against other
        // boxes, with the Transform position as the centre.
        Collider collider = box.AddComponent<Collider>();
        collider.size = size;
        return collider;
    }
}
