/*
 * Builds the example's whole scene in code. The camera object carries Game and SpawnBalls, and a
 * Ball prefab is kept out of the scene. It also makes a background, a main screen with play and
 * settings buttons and a goal text, and a settings screen with three input fields, three size
 * balls, Back and Reset. Build points Game's fields at these objects and wires each input's
 * end-of-edit event and Reset's click to Game's methods. It only creates and wires; callers run
 * Engine.Load and Engine.Frame afterwards, so each behaviour gets Awake and Start with its fields
 * already set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the Unity editor would hold, from the project's classes, and sets every public field
/// that the scripts read, as the scene file would.
/// </summary>
public static class Scene
{
    public static Game Build()
    {
        GameObject camera = new("Main Camera");
        camera.AddComponent<Camera>().orthographicSize = 5;
        Game game = camera.AddComponent<Game>();

        // Made outside the scene, so it gets no messages and no search finds it; copies made by
        // Instantiate take its tag and components.
        game.Ball = new GameObject("Ball", inScene: false) { tag = "Ball" };
        game.Ball.AddComponent<SpriteRenderer>();
        game.Ball.AddComponent<Ball>();
        camera.AddComponent<SpawnBalls>().Ball = game.Ball;

        game.Background = new GameObject("Background");

        game.MainScreen = new GameObject("MainScreen");
        game.buttonPlay = new GameObject("Play", game.MainScreen);
        game.buttonPlay.AddComponent<Restart>().Camera = camera;
        game.buttonPlay.AddComponent<SpriteRenderer>();
        new GameObject("SettingsButton", game.MainScreen).AddComponent<OpenSettings>().Camera = camera;
        game.mainText = new GameObject("Text", game.MainScreen).AddComponent<TMP_Text>();
        game.mainText.text = "Цель игры: угадать синие шарики после остановки движения";

        game.Settings = new GameObject("Settings");
        game.inputNumber = Input("Number", game.Settings);
        // Each setting changes only when an edit ends, which Engine.EndEdit stands for here.
        game.inputNumber.onEndEdit.AddListener(game.ChangeSettingsNumber);
        game.inputTime = Input("Time", game.Settings);
        game.inputTime.onEndEdit.AddListener(game.ChangeSettingsTime);
        game.inputSpeed = Input("Speed", game.Settings);
        game.inputSpeed.onEndEdit.AddListener(game.ChangeSettingsSpeed);
        game.SettingsBall5 = SizeBall("Ball5", game.Settings);
        game.SettingsBall6 = SizeBall("Ball6", game.Settings);
        game.SettingsBall7 = SizeBall("Ball7", game.Settings);
        new GameObject("Back", game.Settings).AddComponent<Back>().Camera = camera;
        new GameObject("Reset", game.Settings).AddComponent<Button>().onClick.AddListener(game.InitialSettings);
        return game;
    }

    static TMP_InputField Input(string name, GameObject settings) => new GameObject(name, settings).AddComponent<TMP_InputField>();

    static GameObject SizeBall(string tag, GameObject settings)
    {
        // The tag equals the name, not "Ball", so searches for the balls in play skip these.
        GameObject sizeBall = new(tag, settings) { tag = tag };
        sizeBall.AddComponent<ChangeSize>();
        sizeBall.AddComponent<SpriteRenderer>();
        return sizeBall;
    }
}
