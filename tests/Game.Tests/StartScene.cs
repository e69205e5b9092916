using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The start as the example plays it: example/Scenes.cs builds the two scenes.
static class StartScene
{
	public static GameObject startButton => Scenes.startButton;
	public static AudioSource titleSound => Scenes.titleSound;

	/// <summary>A launch of the app on this machine's data (PlayerPrefs and save files of the
	/// persistent folder): the world emptied as at a new process, then scene 0 loaded.</summary>
	public static LoadScene Launch(SystemLanguage language = SystemLanguage.English)
	{
		Engine.Reset();
		Engine.SetSystemLanguage(language);
		StartFlag.isStart = false;
		GameControl.pauseDepth = 0;
		typeof(DCFileManager).GetField("fileCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Hashtable());
		Engine.RegisterScene(0, "title", Scenes.Title);
		Engine.RegisterScene(1, "main", Scenes.MainMenu);
		Engine.LoadScene(0);
		return Object.FindObjectOfType<LoadScene>();
	}

	/// <summary>The main menu's music (MusicManager's source).</summary>
	public static AudioSource Music => GameObject.Find("MusicManager").GetComponent<AudioSource>();

	/// <summary>The dialog open under the overlay anchor, if any.</summary>
	public static Dialogue Dialog => GameObject.FindGameObjectWithTag("UIAnchorOver").GetComponentInChildren<Dialogue>();

	/// <summary>The language picker of the options screen (14 buttons, each with its label).</summary>
	public static DlgLanguage LanguageDialog() => Scenes.Obj<DlgLanguage>("dlgLanguage", l =>
	{
		l.langButton = new GameObject[14];
		for (int i = 0; i < 14; i++)
		{
			l.langButton[i] = Scenes.Child("lan" + i, l.transform);
			Scenes.Child("Text", l.langButton[i].transform).AddComponent<Text>();
		}
		l.selectMark = Scenes.Child("mark", l.transform);
	});
}
