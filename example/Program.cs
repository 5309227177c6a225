using System;
using UnityEngine;

// Plays the engine's part: the canvas the scene would hold, a popup opened as a game script does, a tap and a frame.
var canvas = new GameObject("Canvas");
canvas.AddComponent<UIManager>();
canvas.AddComponent<TipsManager>();

var said = "nothing";
var tips = TipsManager.Instance.GetNode();
tips.Confirm("Leave the battle?", () => said = "yes", () => said = "no");
Console.Write(Engine.Render(canvas.transform));

Engine.Click(tips.transform.Find("window/yesBtn"));
Engine.Frame(0.1f);
Console.Write(Engine.Render(canvas.transform));
Console.WriteLine("The callback said: " + said);
