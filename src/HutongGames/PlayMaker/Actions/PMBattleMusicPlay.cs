/*
 * PlayMaker state action that plays a battle music track through MusicManager, either when the
 * state is entered or, if actionInStateExit is set, when the state is left. The static count and
 * order fields are shared by every instance, so the track index moves forward across all such
 * actions together rather than per action.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GameObject")]
	public class PMBattleMusicPlay : FsmStateAction
	{
		public bool actionInStateExit;

		public AudioClip[] musicSource;

		public FsmFloat volume;

		public float fadeOut;

		public float fadeIn;

		private static int count;

		private static int order;

		public override void Reset()
		{
			actionInStateExit = false;
			musicSource = null;
		}

		public override void OnEnter()
		{
			if (!actionInStateExit)
			{
				// count becomes 1 and is reset at once, so order advances on every entry: starting
				// from 0 with three clips it plays index 1, 2, 0, 1 and so on.
				count++;
				if (count > 0)
				{
					count = 0;
					order++;
					if (order >= musicSource.Length)
					{
						order = 0;
					}
				}
				MusicManager.play(musicSource[order], fadeOut, fadeIn);
				MusicManager.masterVolume = volume.Value;
				// The music volume is set to full or silent from whether the saved setting is
				// nonzero, with a zero fade time.
				MusicManager.setVolume(((SettingData.Instance.musicVolume != 0f) ? 1f : 0f), 0f);
			}
			Finish();
		}

		public override void OnExit()
		{
			if (actionInStateExit)
			{
				// Plays the clip at the current shared order without advancing it.
				MusicManager.play(musicSource[order], fadeOut, fadeIn);
				MusicManager.masterVolume = volume.Value;
				MusicManager.setVolume(((SettingData.Instance.musicVolume != 0f) ? 1f : 0f), 0f);
			}
		}
	}
}
