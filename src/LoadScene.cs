/*
 * Drives the loading screen: after waitTime the start button turns on, and after autoLoadTime the
 * start runs by itself unless the player pressed it first. Starting shows the effect and waits 0.2
 * s. It then signs in to the social service on Android and loads sceneName asynchronously while
 * the gauge grows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LoadScene : MonoBehaviour
{
	public string sceneName;
	public float waitTime = 1.0f;
	public float autoLoadTime = 3.0f;

	public GameObject gaugeObj;
	public GameObject effect;

	public Dialogue dlg;
	public GameObject titleObj;

	public DCTab interect;
	public AudioSource audio;

	private int state;
	private float startTime;
	private bool isStart;

	void Awake()
	{
		state = 0;

		Localization.language = SettingData.GetLanCodeAtAppStart();

		// The gauge starts empty; StartLoad widens it with load progress.
		gaugeObj.transform.localScale = new Vector3(0, 1, 1);

		interect.TabSelect(-1);

		effect.SetActive(false);
	}

	void Start()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		startTime = Time.time;
		isStart = true;
	}

	private void TurnOnBtn()
	{
		interect.TabSelect(0);

		if(SettingData.Instance.effectVolume > 0) {
			audio.Play();
		}
	}

	public IEnumerator StartLoad(string strSceneName)
	{
		yield return new WaitForSeconds(0.1f);

		AsyncOperation async = Application.LoadLevelAsync(strSceneName);

		while (!async.isDone) {
			// The gauge width is 80% of load progress; e.g. a progress of 0.5 gives a scale of
			// 0.4.
			gaugeObj.transform.localScale = new Vector3(async.progress*0.8f, 1, 1);

			yield return true;
		}
	}

	public void ButtonAct_Start()
	{
		effect.SetActive(true);
		interect.TabSelect(1);

		// Stops Update's timeline so the automatic start cannot fire a second time.
		isStart = false;

		DCAnimation.AddWaitAnim(gameObject, 0.2f, ExecuteStart, true, true);
	}

	void ExecuteStart()
	{
		SignToSocialInLoading();
	}

	public void SignToSocialInLoading()
	{
		if(Application.platform == RuntimePlatform.Android) {
			// The scene loads whether or not sign-in succeeds.
			Social.localUser.Authenticate((bool success) => {
				Debug.Log("success : " + success);
				StartCoroutine(StartLoad(sceneName));
			});
		} else {
			StartCoroutine(StartLoad(sceneName));
		}
	}

	private void LoginReceiveInLoading(bool isLogin)
	{
		StartCoroutine(StartLoad(sceneName));
	}

	void Update()
	{
		if(isStart) {
			// state moves from 0 to 1 to 2, so each step runs once.
			if(state == 0 && Time.time > startTime + waitTime) {
				state = 1;

				TurnOnBtn();
			}

			if(state == 1 && Time.time > startTime + autoLoadTime) {
				state = 2;

				ButtonAct_Start();
			}
		}
	}
}
