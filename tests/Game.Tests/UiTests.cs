using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker.Actions;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiKit;

public class UiTests
{
	public UiTests()
	{
		Scene.Fresh();
		PoolManager.Pools.Clear();
		DCUtility.sceneStartTime = 0;
		SoloUIManager.dict = null;
		Localization.language = "english";
	}

	static DCCost Cost(DCCostType type, int amount) => new DCCost(type, amount);

	[Fact]
	public void DialogsShowTheirTextsAnswerThePressAndClose()
	{
		Sounds(("pop_confirm", 0.3f, 1, 0), ("cancle", 0.3f, 1, 0), ("click", 0.3f, 1, 0));
		var over = Tagged("over", "UIAnchorOver");
		var under = Tagged("under", "UIAnchor");
		Scene.Add<GameObjectProvider>("objects");
		Scene.Add<SpriteProvider>("sprites", s => s.preparedSprite = new[] { new Sprite { name = "flower" }, new Sprite { name = "coin" } });

		GameObject Prefab<T>(string name, Action<GameObject, T> fill) where T : Component
		{
			var go = Engine.MakePrefab(new GameObject(name));
			go.AddComponent<DlgButtonUI>();
			go.AddComponent<DCAnimateClose>();
			fill(go, go.AddComponent<T>());
			return go;
		}
		void Texts(GameObject go, Dialogue d)
		{
			d.titleText = Child<Text>(go, "title"); d.iconImage = Child<Image>(go, "icon"); d.messageText = Child<Text>(go, "msg");
			d.button0Text = Child<Text>(go, "b0"); d.button1Text = Child<Text>(go, "b1"); d.button1Object = d.button1Text.gameObject;
		}
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] {
			Prefab<Dialogue>("dlg", Texts),
			Prefab<DialogueCost>("dlgCost", (go, d) =>
			{
				Texts(go, d);
				d.costControl = Child<DCCostControl>(go, "cost");
				d.costControl.amountText = Child<Text>(go, "amount"); d.costControl.costType = Child<Image>(go, "currency");
			}),
			Prefab<DlgItemGet>("dlg-itemGet-coin", (go, d) => d.amountText = Child<Text>(go, "amount")),
		});

		var got = new List<int>();
		var dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
		dlg.Init("Hi", SpriteProvider.Instance.GetSprite("flower"), "msg", "yes", "no", got.Add, false, "pop_confirm", "cancle");
		Assert.Same(over.transform, dlg.transform.parent);
		Assert.Equal(new[] { "Hi", "msg", "yes", "no" }, new[] { dlg.titleText, dlg.messageText, dlg.button0Text, dlg.button1Text }.Select(t => t.text));
		Assert.Equal("flower", dlg.iconImage.sprite.name);
		Assert.True(dlg.titleText.gameObject.activeSelf && dlg.iconImage.gameObject.activeSelf && dlg.button1Object.activeSelf);
		var ui = dlg.GetComponent<DlgButtonUI>();
		ui.ButtonActSelect(1);
		ui.ButtonActSelect(0); // already closing: ignored
		Assert.Equal(new[] { 1 }, got);
		Assert.Single(Playing("cancle"));
		Assert.Empty(Playing("pop_confirm"));
		Scene.Run(0.2f);
		Assert.True(dlg != null);
		Scene.Run(0.1f);
		Assert.True(dlg == null); // not overlapped: killed

		// one button, no title or icon, overlapped: the back key answers 10 and the dialog is only quit
		dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
		dlg.Init("", null, "alone", "ok", null, got.Add, true, "pop_confirm", "cancle");
		Assert.False(dlg.titleText.gameObject.activeSelf || dlg.iconImage.gameObject.activeSelf || dlg.button1Object.activeSelf);
		dlg.gameObject.SendMessage("ButtonActSelect", (int)ButtonActType.BACK);
		Scene.Run(0.3f);
		Assert.Equal(new[] { 1, 10 }, got);
		Assert.True(dlg != null && !dlg.gameObject.activeSelf);

		// the price dialog, under the lower anchor
		var cost = PrefabProvider.Instance.InstancePrefab("dlgCost", null, "UIAnchor").GetComponent<DialogueCost>();
		cost.Init("", null, "buy?", "yes", "no", Cost(DCCostType.flower, 30), got.Add, false, "pop_confirm", "cancle");
		Assert.Same(under.transform, cost.transform.parent);
		Assert.Equal("30", cost.costControl.amountText.text);
		Assert.Equal("flower", cost.costControl.costType.sprite.name);
		cost.GetComponent<DlgButtonUI>().ButtonActSelect(0);
		Assert.Equal(new[] { 1, 10, 0 }, got);
		Assert.Single(Playing("pop_confirm"));

		// the item-get dialog: its amount, onDone on whatever closes it, and its own click sound
		int done = 0;
		var item = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-coin", null, "UIAnchorOver").GetComponent<DlgItemGet>();
		item.Init(500, () => done++);
		Assert.Equal("+500", item.amountText.text);
		item.gameObject.SendMessage("ButtonActSelect", (int)ButtonActType.BACK);
		Scene.Run(0.3f);
		Assert.Equal(1, done);
		Assert.True(item == null && cost == null);
		Assert.Single(Playing("click"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NamedSoundsPlayAtTheEffectVolumeFromTheirPool()
	{
		Sounds(("shot", 0.5f, 0.8f, 2), ("coin", 1f, 1, 0));
		SettingData.Instance.effectVolume = 0.5f;
		var shots = new[] { DCUtility.SoundPopAtOrigin("shot"), DCUtility.SoundPopAtOrigin("shot") };
		var first = shots[0];
		DCUtility.soundPopAtOrigin("shot"); // two copies at most
		DCUtility.soundPopAtOrigin("coin");
		Assert.Equal(2, Playing("shot").Length);
		Assert.Equal(0.4f, first.GetComponent<AudioSource>().volume, 4);
		Scene.Run(0.6f);
		Assert.False(shots[0].activeSelf || shots[1].activeSelf); // over: back in the pool
		Assert.Equal(new[] { "coin" }, Playing().Select(s => s.clip.name));
		var again = DCUtility.SoundPopAtOrigin("shot");
		Assert.Contains(again, shots); // reused
		Assert.True(again.GetComponent<AudioSource>().isPlaying);

		var self = new GameObject("self"); // a sound on the object itself
		DCUtility.soundPop(self, "coin", false, false);
		Assert.Equal(0.5f, self.GetComponent<AudioSource>().volume, 4);
		Assert.True(self.GetComponent<AudioSource>().isPlaying);

		SettingData.Instance.effectVolume = 0;
		Scene.Run(1.1f);
		Assert.Null(DCUtility.SoundPopAtOrigin("coin"));
		DCUtility.soundPopAtOrigin("coin");
		DCUtility.soundPop(new GameObject("mute"), "coin", false, false);
		Assert.Empty(Playing());
		Assert.Null(GameObject.Find("mute").GetComponent<AudioSource>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleMusicPlaysTheTracksInTurn()
	{
		StartFlag.isStart = true;
		Scene.Add<SettingData>("setting");
		var tracks = new[] { new AudioClip("t0", 60), new AudioClip("t1", 60), new AudioClip("t2", 60) };
		var fsm = Scene.Add<PlayMakerFSM>("battle", f => f.Fsm.AddState("idle")
			.AddState("fight", new PMBattleMusicPlay { musicSource = tracks, volume = 0.7f, fadeOut = 0.5f, fadeIn = 0.5f })
			.AddGlobalTransition("FIGHT", "fight"));
		Engine.Step(0.02f);
		fsm.SendEvent("FIGHT");
		var music = GameObject.Find("MusicManager").GetComponent<AudioSource>();
		int first = Array.IndexOf(tracks, music.clip);
		Assert.True(first >= 0 && music.isPlaying);
		Scene.Run(0.6f);
		Assert.Equal(0.7f, music.volume, 3); // faded in
		for (int i = 1; i <= 3; i++)
		{
			fsm.SendEvent("FIGHT");
			Scene.Run(0.3f);
			Assert.Same(tracks[(first + i - 1) % 3], music.clip); // still fading the last one out
			Assert.InRange(music.volume, 0.1f, 0.6f);
			Scene.Run(0.8f);
			Assert.Same(tracks[(first + i) % 3], music.clip);
			Assert.Equal(0.7f, music.volume, 3);
		}
		SettingData.Instance.musicVolume = 0; // music off
		fsm.SendEvent("FIGHT");
		Assert.Equal(0f, music.volume);
		Assert.Empty(Engine.Errors);
	}
}
