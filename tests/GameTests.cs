/*
 * Tests the example game end to end by building its scene and driving it through Engine with
 * clicks, ended edits and waits. The tests check screens, ball status, colours, positions and
 * saved settings. Game's static fields, Engine's scene and PlayerPrefs are shared process state,
 * so test parallelization is off. Each test's constructor puts that state back to its starting
 * values before building. Each instance gets a temporary PlayerPrefs file that Dispose deletes.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene from a fresh start, with the default settings and a PlayerPrefs file of its own.
/// </summary>
public class GameTests : IDisposable
{
    static readonly Color Blue = new(0f, 0f, 1f, 1f), Green = new(0.15f, 0.75f, 0f, 1f), Grey = new(.25f, .25f, .25f, 1f);
    /// <summary>
    /// GetTempFileName creates an empty file, which PlayerPrefs reads as holding no keys.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    Game game;

    public GameTests() => Start();

    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Game's settings are static and outlive a test, so they are set back to the defaults first.
    /// The prefs path is set, dropping cached keys, and the scene is cleared before Build, so Awake
    /// reads this test's file.
    /// </summary>
    void Start()
    {
        (Game.isStart, Game.NumberOfBalls, Game.BallSize, Game.BallSpeed, Game.GameTime) = (false, 4, .7f, 5, 5);
        PlayerPrefs.FilePath = prefs;
        Engine.Reset();
        game = Scene.Build();
        Engine.Load();
        Engine.Frame();
    }

    static void Click(string name) => Engine.Click(GameObject.Find(name));

    static void Type(string input, string text) => Engine.EndEdit(GameObject.Find(input).GetComponent<TMP_InputField>(), text);

    static GameObject Ball(int number) => GameObject.Find("Ball_" + number);

    static Color ColorOf(GameObject obj) => obj.GetComponent<SpriteRenderer>().material.color;

    static string Status(int number) => Ball(number).GetComponent<Ball>().status;

    void PlayAndStop()
    {
        Click("Play");
        // At 0.02 seconds a frame this is about 300 frames, more than the default game time of 5
        // seconds, so the balls have stopped.
        Engine.Wait(6);
    }

    [Fact]
    public void StartShowsMainScreenAndSetsBounds()
    {
        Assert.True(game.MainScreen.activeSelf);
        Assert.False(game.Settings.activeSelf);
        // The expected bounds match 5 × 1920 / 1080 − 0.7 / 2 and 5 − 0.7 / 2: the camera size and
        // screen aspect less half the default ball size.
        Assert.Equal(8.54f, Game.x_max, 0.01f);
        Assert.Equal(4.65f, Game.y_max, 0.01f);
    }

    [Fact]
    public void RoundSpawnsBallsThatMoveAtSpeedThenStopGrey()
    {
        Click("Play");
        Assert.False(game.MainScreen.activeSelf || game.Background.activeSelf);
        Engine.Wait(1);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Ball").Length);
        Assert.Equal(("green", Green, "can-click", Blue), (Status(1), ColorOf(Ball(1)), Status(2), ColorOf(Ball(2))));
        Assert.Equal(.7f, Ball(3).transform.localScale.x);
        Vector3 before = Ball(1).transform.position;
        Engine.Frame();
        Vector3 after = Ball(1).transform.position;
        // One frame must move ball 1 by speed times frame time, 5 × 0.02 = 0.1.
        Assert.Equal(Game.BallSpeed * Time.deltaTime, MathF.Sqrt(MathF.Pow(after.x - before.x, 2) + MathF.Pow(after.y - before.y, 2)), 0.001f);

        // Six seconds have now passed, more than the game time, so the ball must stay put and
        // every ball be grey.
        Engine.Wait(5);
        before = Ball(1).transform.position;
        Engine.Frame();
        Assert.Equal(before, Ball(1).transform.position);
        Assert.All(GameObject.FindGameObjectsWithTag("Ball"), ball => Assert.Equal(Grey, ColorOf(ball)));
    }

    [Fact]
    public void FindingEveryBlueBallWinsAndNextRoundReusesBallsWithTwoMore()
    {
        PlayAndStop();
        GameObject first = Ball(1);
        Click("Ball_2");
        Assert.Equal(("clicked", Blue), (Status(2), ColorOf(Ball(2))));
        Assert.False(game.MainScreen.activeSelf);

        // Balls 2 and 4 are the blue ones, so finding 4 after 2 wins; a later click on ball 1 must
        // not change the text.
        Click("Ball_4");
        Assert.Equal(("Вы выиграли", new Color(0.05f, 0.7f, 0.2f, 1f)), (game.mainText.text, game.mainText.color));
        Assert.Equal((Green, Blue), (ColorOf(Ball(3)), ColorOf(Ball(4))));
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Ball").Length);
        Click("Ball_1");
        Assert.Equal("Вы выиграли", game.mainText.text);

        Click("Play");
        Engine.Wait(1);
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Ball").Length);
        // The next round has two more balls and keeps the first ball object rather than making a
        // new one.
        Assert.Same(first, Ball(1));
    }

    [Fact]
    public void ClickingAGreenBallLoses()
    {
        PlayAndStop();
        Click("Ball_1");
        Assert.Equal(("Ошибка", new Color(0.66f, 0.22f, 0.22f, 1f)), (game.mainText.text, game.mainText.color));
        Assert.Equal((Green, Blue), (ColorOf(Ball(1)), ColorOf(Ball(2))));
        Assert.True(game.MainScreen.activeSelf);

        Click("Ball_2");
        Click("Ball_4");
        // After a loss further clicks change nothing, and the ball count stays at 4.
        Assert.Equal(("Ошибка", 4), (game.mainText.text, Game.NumberOfBalls));
    }

    [Fact]
    public void ClicksBeforeTheStopAndRepeatClicksDoNothing()
    {
        Click("Play");
        Engine.Wait(1);
        Click("Ball_1");
        Click("Ball_2");
        Assert.Equal(("green", "can-click", ""), (Status(1), Status(2), game.mainText.text));

        Engine.Wait(5);
        Click("Ball_2");
        Click("Ball_4");
        // Clicks before the stop were ignored; after it, clicking ball 4 twice still wins once,
        // raising the count from 4 to 6.
        Click("Ball_4");
        Assert.Equal(("Вы выиграли", 6), (game.mainText.text, Game.NumberOfBalls));
    }

    [Theory]
    [InlineData(1, 32f)]
    [InlineData(-1, 224f)]
    public void BallAtABoundTurnsBack(int side, float angle)
    {
        Click("Play");
        Ball ball = Ball(1).GetComponent<Ball>();
        ball.Init(angle, "green");
        // Ball 1 is placed exactly on a corner with a set heading; one frame later it must lie
        // strictly inside both bounds.
        ball.transform.position = new Vector3(side * Game.x_max, Game.y_max, 0);
        Engine.Frame();
        Assert.True(side * ball.transform.position.x < Game.x_max);
        Assert.True(ball.transform.position.y < Game.y_max);
    }

    [Fact]
    public void OpeningSettingsRemovesBallsAndShowsCurrentValues()
    {
        PlayAndStop();
        Click("Ball_1");
        // Set directly, not saved, so the check proves the fields show Game's current values.
        Game.GameTime = 7;
        Click("SettingsButton");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
        Assert.True(game.Settings.activeSelf && game.Background.activeSelf);
        Assert.Equal(("4", "7", "5"), (game.inputNumber.text, game.inputTime.text, game.inputSpeed.text));
        // Only the size ball of the current size, 0.7, is green.
        Assert.Equal((Blue, Blue, Green), (ColorOf(game.SettingsBall5), ColorOf(game.SettingsBall6), ColorOf(game.SettingsBall7)));
    }

    [Fact]
    public void EndingAnEditSetsAndSavesTheValueUnlessTheTextIsNoNumber()
    {
        Click("SettingsButton");
        Type("Number", "8");
        Type("Time", "9");
        Type("Speed", "3");
        // Text that is no number leaves the time at 9.
        Type("Time", "abc");
        Assert.Equal((8, 9, 3), (Game.NumberOfBalls, Game.GameTime, Game.BallSpeed));
        Assert.Equal((8, 9, 3), (PlayerPrefs.GetInt("NumberOfBalls"), PlayerPrefs.GetInt("GameTime"), PlayerPrefs.GetInt("BallSpeed")));
    }

    [Fact]
    public void ChoosingASizeMarksItSavesItAndSizesTheNextBalls()
    {
        Click("SettingsButton");
        Click("Ball5");
        Assert.Equal((.5f, .5f), (Game.BallSize, PlayerPrefs.GetFloat("BallSize")));
        Assert.Equal((Green, Blue, Blue), (ColorOf(game.SettingsBall5), ColorOf(game.SettingsBall6), ColorOf(game.SettingsBall7)));
        // With size 0.5 the bound grows to 8.64, that is 8.89 − 0.25.
        Assert.Equal(8.64f, Game.x_max, 0.01f);
        Click("Back");
        Click("Play");
        Assert.Equal(.5f, Ball(1).transform.localScale.x);
    }

    [Fact]
    public void ResetRestoresSavesAndShowsTheDefaults()
    {
        Click("SettingsButton");
        Type("Number", "9");
        Type("Time", "8");
        Type("Speed", "2");
        Click("Ball5");
        Click("Reset");
        Assert.Equal((4, .7f, 5, 5), (Game.NumberOfBalls, Game.BallSize, Game.BallSpeed, Game.GameTime));
        Assert.Equal((4, .7f, 5, 5), (PlayerPrefs.GetInt("NumberOfBalls"), PlayerPrefs.GetFloat("BallSize"), PlayerPrefs.GetInt("BallSpeed"), PlayerPrefs.GetInt("GameTime")));
        Assert.Equal(("4", "5", "5"), (game.inputNumber.text, game.inputTime.text, game.inputSpeed.text));
        Assert.Equal(Green, ColorOf(game.SettingsBall7));
    }

    [Fact]
    public void BackShowsTheMainScreenWithTheGoalInWhite()
    {
        PlayAndStop();
        Click("Ball_1");
        Click("SettingsButton");
        Click("Back");
        Assert.True(game.MainScreen.activeSelf);
        Assert.False(game.Settings.activeSelf);
        Assert.Equal(new Color(1, 1, 1, 1), game.mainText.color);
        Assert.StartsWith("Цель игры", game.mainText.text);
    }

    [Fact]
    public void SavedSettingsAreLoadedAtTheNextStart()
    {
        Click("SettingsButton");
        Type("Number", "6");
        Type("Time", "9");
        Type("Speed", "3");
        Click("Ball6");
        // Start resets the statics to defaults and sets the same path, so the keys are reread from
        // the file and the values below must come from it.
        Start();
        Assert.Equal((6, .6f, 3, 9), (Game.NumberOfBalls, Game.BallSize, Game.BallSpeed, Game.GameTime));
    }
}
