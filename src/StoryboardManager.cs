using UnityEngine;

/// <summary>
/// Holds the stage's storyboard state machine. Its "play" state runs the patterns; the game sends it
/// PATTERNCHANGE, NEXT, GAMECLEAR and RUNAWAY.
/// </summary>
public class StoryboardManager : MonoBehaviour {
	public static StoryboardManager Instance;

	public PlayMakerFSM fsm;

	void Awake() {
		Instance = this;
	}
}
