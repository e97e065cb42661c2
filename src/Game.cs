/*
 * Holds the round's shared state in static fields that Ball and SpawnBalls read directly, counts
 * each round down, and switches between the main screen, settings and play. Ball count, round
 * time, speed and size are loaded from PlayerPrefs on Awake and saved on every change.
 * PrepareToGame must run before SpawnBalls.Start, because spawning only proceeds while isStart is
 * true. The movement bounds x_max and y_max come from the camera and BallSize, and they are
 * recomputed whenever the size changes.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    /// <summary>
    /// True while balls move; ball clicks are accepted only once it is false.
    /// </summary>
    public static bool isStart = false;
    public static float roundTime;

    public static int NumberOfBalls = 4;
    public static float BallSize = .7f;
    public static int BallSpeed = 5;
    public static int GameTime = 5;

    /// <summary>
    /// Half-width and half-height of the play area in world units, each reduced by half of
    /// BallSize.
    /// </summary>
    public static float x_max, y_max;

    public GameObject Ball;
    public GameObject Background;
    public GameObject MainScreen;
    public GameObject Settings;
    public GameObject buttonPlay;
    public GameObject SettingsBall5;
    public GameObject SettingsBall6;
    public GameObject SettingsBall7;

    public TMP_Text mainText;
    public TMP_InputField inputNumber;
    public TMP_InputField inputTime;
    public TMP_InputField inputSpeed;

    /// <summary>
    /// LoadSettings must come first so that the bounds use the saved BallSize.
    /// </summary>
    private void Awake()
    {
        LoadSettings();
        Settings.SetActive(false);
        MainScreen.SetActive(true);
        ChangeGameScreenSize();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStart) { 
            return;
        }

        roundTime -= Time.deltaTime;

        if (roundTime < 0) 
        {
            isStart = false;
            // ChangeColors uses no instance fields and darkens every tagged ball, so the prefab's
            // component can serve here.
            Ball.GetComponent<Ball>().ChangeColors("turnOff");
        }
    }

    public void ShowMainScene()
    {
        MainScreen.SetActive(true);
        Settings.SetActive(false);
        mainText.text = "Цель игры: угадать синие шарики после остановки движения";
        mainText.color = new Color(1, 1, 1, 1f);
    }

    public void PrepareToGame()
    {
        MainScreen.SetActive(false);
        Background.SetActive(false);
        Settings.SetActive(false);
        isStart = true;
        roundTime = Game.GameTime;
        mainText.text = "";
        // Scaling the prefab sets the size of the balls SpawnBalls instantiates from it.
        Ball.transform.localScale = new Vector3(Game.BallSize, Game.BallSize, 1f);
    }

    /// <summary>
    /// A win makes the message and play button green, otherwise red. The main screen is shown
    /// either way, which also blocks further ball clicks.
    /// </summary>
    public void ShowPlayButton(string text, bool win = false)
    {
        mainText.text = text;

        Color newColor;
        if (win)
        {
            newColor = new Color(0.05f, 0.7f, 0.2f, 1f);
        } else
        {
            newColor = new Color(0.66f, 0.22f, 0.22f, 1f);
        }
        
        buttonPlay.GetComponent<SpriteRenderer>().color = newColor;
        mainText.color = newColor;
        MainScreen.SetActive(true);
    }

    public void ShowSettings()
    {
        PrepareToSettings();
        ShowInputFields();
        ChangeColorSettingBalls();
        Settings.SetActive(true);
    }

    public void ShowInputFields()
    {
        inputNumber.text = Game.NumberOfBalls.ToString();
        inputTime.text = Game.GameTime.ToString();
        inputSpeed.text = Game.BallSpeed.ToString();
    }

    /// <summary>
    /// Destroying every ball makes the next round spawn fresh balls at the current size.
    /// </summary>
    public void PrepareToSettings()
    {
        MainScreen.SetActive(false);
        Background.SetActive(true);

        GameObject[] allBalls = GameObject.FindGameObjectsWithTag("Ball");
        for(int i = 0; i < allBalls.Length; i++)
            Destroy(allBalls[i]);
    }

    public void ChangeSettingsNumber()
    {
        // int.Parse throws on empty or non-numeric text, which leaves the previous value in place
        // and saves nothing.
        Game.NumberOfBalls = int.Parse(inputNumber.text);
        PlayerPrefs.SetInt("NumberOfBalls", Game.NumberOfBalls);
        PlayerPrefs.Save();
    }

    public void ChangeSettingsTime()
    {
        Game.GameTime = int.Parse(inputTime.text);
        PlayerPrefs.SetInt("GameTime", Game.GameTime);
        PlayerPrefs.Save();
    }

    public void ChangeSettingsSpeed()
    {
        Game.BallSpeed = int.Parse(inputSpeed.text);
        PlayerPrefs.SetInt("BallSpeed", Game.BallSpeed);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Restores the defaults, saves them, and refreshes the input fields, size markers and bounds.
    /// </summary>
    public void InitialSettings()
    {
        Game.NumberOfBalls = 4;
        Game.BallSize = .7f;
        Game.BallSpeed = 5;
        Game.GameTime = 5;
        PlayerPrefs.SetInt("NumberOfBalls", Game.NumberOfBalls);
        PlayerPrefs.SetInt("GameTime", Game.GameTime);
        PlayerPrefs.SetInt("BallSpeed", Game.BallSpeed);
        PlayerPrefs.SetFloat("BallSize", Game.BallSize);
        PlayerPrefs.Save();
        ShowInputFields();
        ChangeColorSettingBalls();
        ChangeGameScreenSize();
    }

    public void ChangeColorSettingBalls()
    {
        Color greenColor = new Color(0.15f, 0.75f, 0.00f, 1f);
        Color blueColor = new Color(0f, 0f, 1f, 1f);
        // Exact float comparison works because BallSize is only ever set to these literals or
        // reloaded from PlayerPrefs; any other value leaves the markers unchanged.
        if (Game.BallSize == .5f)
        {
            SettingsBall5.GetComponent<SpriteRenderer>().material.color = greenColor;
            SettingsBall6.GetComponent<SpriteRenderer>().material.color = blueColor;
            SettingsBall7.GetComponent<SpriteRenderer>().material.color = blueColor;
        } else if (Game.BallSize == .6f)
        {
            SettingsBall5.GetComponent<SpriteRenderer>().material.color = blueColor;
            SettingsBall6.GetComponent<SpriteRenderer>().material.color = greenColor;
            SettingsBall7.GetComponent<SpriteRenderer>().material.color = blueColor;
        } else if (Game.BallSize == .7f)
        {
            SettingsBall5.GetComponent<SpriteRenderer>().material.color = blueColor;
            SettingsBall6.GetComponent<SpriteRenderer>().material.color = blueColor;
            SettingsBall7.GetComponent<SpriteRenderer>().material.color = greenColor;
        }

        ChangeGameScreenSize();
        PlayerPrefs.SetFloat("BallSize", Game.BallSize);
        PlayerPrefs.Save();
    }

    void ChangeGameScreenSize()
    {
        float orthographicSize = GetComponent<Camera>().orthographicSize;
        float aspectRatio = (float)Screen.width / Screen.height;
        // With orthographic size 5, a 16:9 screen and BallSize 0.7, x_max = 5 × 1.78 − 0.35 ≈ 8.54
        // and y_max = 4.65.
        Game.x_max = orthographicSize * aspectRatio - Game.BallSize / 2;
        Game.y_max = orthographicSize - Game.BallSize / 2;
    }

    /// <summary>
    /// Missing keys keep the static defaults.
    /// </summary>
    public void LoadSettings()
    {
        if (PlayerPrefs.HasKey("NumberOfBalls"))
            Game.NumberOfBalls = PlayerPrefs.GetInt("NumberOfBalls");

        if (PlayerPrefs.HasKey("BallSize"))
            Game.BallSize = PlayerPrefs.GetFloat("BallSize");

        if (PlayerPrefs.HasKey("BallSpeed"))
            Game.BallSpeed = PlayerPrefs.GetInt("BallSpeed");

        if (PlayerPrefs.HasKey("GameTime"))
            Game.GameTime = PlayerPrefs.GetInt("GameTime");  
    }
}
