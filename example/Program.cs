// The engine's part for the game's start, as the Unity player would play it: builds the first scene
// as the editor holds it, registers the next scene, loads scene 0 and runs frames (50 a second) for
// the given seconds of game time or until Application.Quit. The game's log (Debug.Log) goes to
// standard output. Usage: dotnet run --project example [seconds]   (default 10)
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	const float dt = 0.02f;
	static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		Console.WriteLine("[example] data folder: " + Application.persistentDataPath);
		Engine.Reset();
		Engine.RegisterScene(0, "title", Scenes.Title);
		Engine.RegisterScene(1, "main", Scenes.MainMenu);
		Engine.LoadScene(0);

		float tapAt = -1;
		int level = Engine.LoadedLevel;
		bool shown = false;
		for (int frame = 0; frame < Math.Round(seconds / dt) && !Engine.QuitRequested; frame++)
		{
			Engine.Step(dt);
			if (!shown && Scenes.startButton != null && Scenes.startButton.activeSelf)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[example] {0:0.00} s: the title shows its start button", Time.time));
			shown |= Scenes.startButton != null && Scenes.startButton.activeSelf;
			if (Engine.LoadedLevel != level)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[example] {0:0.00} s: scene {1} loaded", Time.time, level = Engine.LoadedLevel));
			// The player taps the first button of a dialog a second after it shows (the button's
			// onClick calls DlgButtonUI.ButtonActSelect(0)).
			var over = GameObject.FindGameObjectWithTag("UIAnchorOver");
			var dlg = over == null ? null : over.GetComponentInChildren<Dialogue>();
			if (dlg == null) tapAt = -1;
			else if (tapAt < 0) tapAt = Time.time + 1;
			else if (Time.time >= tapAt)
			{
				Console.WriteLine("[example] the player taps \"" + dlg.button0Text.text + "\" on \"" + dlg.messageText.text + "\"");
				dlg.GetComponent<DlgButtonUI>().ButtonActSelect(0);
				tapAt = float.MaxValue;
			}
		}
		bool quit = Engine.QuitRequested;
		if (!quit) Application.Quit(); // the app is closed: OnApplicationQuit, PlayerPrefs written

		var user = DataClass.Instance != null ? DataClass.Instance.userData : null;
		var set = SettingData.Instance;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
			"[example] {0:0.00} s, scene {1}, {2}; coins {3}, wings {4}, gift taken {5}, last stage {6}; language {7}, music {8}, effects {9}; {10} script errors",
			Time.time, Engine.LoadedLevel, quit ? "quit by the game" : "closed",
			user?.Coin, user?.Wing, user?.first, user?.Laststage, set?.language, set?.musicVolume, set?.effectVolume, Engine.Errors.Count));
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
