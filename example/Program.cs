// Does the Unity player's part: builds the scene, runs it, and turns typed commands into clicks, ended edits and
// frames, printing after each what a person would see.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

Game game = Scene.Build();
Engine.Load();
Engine.Frame();
Show();

string line;
while ((line = Console.ReadLine()) != null)
{
    // At most three parts are kept, so the text after an input's name keeps its own spaces: "type
    // Number 1 2" gives type, Number and "1 2".
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    // A missing word comes back as null, so an empty line leaves command null and ends in the help
    // text below.
    string command = words.ElementAtOrDefault(0), name = words.ElementAtOrDefault(1);
    // Find only returns objects active in the hierarchy, so a button on a hidden screen counts as
    // not shown.
    GameObject target = name == null ? null : GameObject.Find(name);
    if (command == "click" && target != null)
        Engine.Click(target);
    else if (command == "type" && target?.GetComponent<TMP_InputField>() is TMP_InputField input)
        Engine.EndEdit(input, words.ElementAtOrDefault(2) ?? "");
    else if (command == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        Engine.Wait(seconds);
    else if (command == "click" || command == "type")
    {
        Console.WriteLine($"No {(command == "type" ? "input" : "object")} named \"{name}\" is shown.");
        continue;
    }
    else
    {
        Console.WriteLine("Commands: click NAME, type INPUT TEXT, wait SECONDS.");
        continue;
    }
    Show();
}

void Show()
{
    Console.WriteLine(string.Join(", ", new[] { game.MainScreen, game.Settings, game.Background }.Select(o => o.name + (o.activeSelf ? " shown" : " hidden"))));
    if (game.MainScreen.activeSelf)
        Console.WriteLine($"  Text \"{game.mainText.text}\" {game.mainText.color}, play button {game.buttonPlay.GetComponent<SpriteRenderer>().color}");
    // Balls are found by tag among active objects, so the prefab, kept out of the scene, and the
    // size balls, tagged with their own names, never appear.
    foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball"))
        Console.WriteLine($"  {ball.name} {ball.GetComponent<Ball>().status} {ball.GetComponent<SpriteRenderer>().material.color} at {ball.transform.position} scale {ball.transform.localScale.x}");
    if (game.Settings.activeSelf)
        Console.WriteLine($"  Number \"{game.inputNumber.text}\", Time \"{game.inputTime.text}\", Speed \"{game.inputSpeed.text}\"; Ball5 {SizeBallColor(game.SettingsBall5)}, Ball6 {SizeBallColor(game.SettingsBall6)}, Ball7 {SizeBallColor(game.SettingsBall7)}");
}

static Color SizeBallColor(GameObject sizeBall) => sizeBall.GetComponent<SpriteRenderer>().material.color;
