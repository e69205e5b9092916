/*
 * Moves the player by dragging, with the mouse in the editor and one tracked finger on devices,
 * and keeps it inside the camera's visible area. Rotation targets come either from a double tap,
 * recognised only in certain tutorial states, or from device tilt, and the rotation eases toward
 * them each frame. Input is ignored while isControll is false; GameControl toggles it through
 * IsControll and calls StatPlayer to reset the plane. CoinDrop spreads a coin reward over pooled
 * coin effects in a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerControl: MonoBehaviour {
    public static PlayerControl Instance;
    GameObject mainPlayer;
    PlaneManager playerMg;
    Rigidbody2D rb;
    Vector3 dragPos;
    Vector3 backPlayer;
    bool touchStart = false;
    public float currentAngle;
    public bool rotationStart;

    /// <summary>
    /// Setting through the property raises OnControllChange; writing the public isControll field
    /// directly changes control without the event.
    /// </summary>
    public bool IsControll { get { return isControll; }
        set {
            isControll = value;
            OnControllChange.doAction(isControll);
        }
    }
    public bool isControll;
    public bool playerRotateTouch;
    public DCAction<bool> OnControllChange;
    public DCAction OnPlayerRestart;

    [Serializable]
    public class Boundary {
        public float xMin, xMax, yMin, yMax;
    }

    public Boundary boundary;

    void Awake() {
        if (Instance != null || StartFlag.isStart == false) {
            DestroyObject(gameObject);
        } else {
            Instance = this;
        }
    }

	void OnEnable() {
		once = false;
	}

	int touchID = 0;
    void Start() {
        // 보더 영역을 정해줌...
        float camHeight = Camera.main.orthographicSize * 2.0f;
        // Width follows the screen aspect. Example: orthographicSize 5 on a 1080 by 1920 screen
        // gives height 10 and width 5.625, so x is kept within ±2.8125 and y within ±5.
        float camWidth = camHeight *  Screen.width / Screen.height;
        boundary.xMin = -(camWidth / 2f);
        boundary.xMax = camWidth / 2f;
        boundary.yMin = -(camHeight / 2f);
        boundary.yMax = camHeight / 2f;

        mainPlayer = GameObject.FindGameObjectWithTag("Player");
        rb = mainPlayer.GetComponent<Rigidbody2D>();
        playerMg = mainPlayer.GetComponent<PlaneManager>();
        currentAngle = 0f;

		Input.multiTouchEnabled = true;
    }
	public float touchDeltaTime;
	float twoTouchTime = 0f;
	bool twoTouch = false;
	bool once = false;
    void Update() {
        if (!isControll)
            return;

        if (Application.isEditor) {
            if (Input.GetMouseButtonDown(0) && touchStart == false) {
                touchStart = true;
                dragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                backPlayer = rb.position;
				// A press counts toward a double tap only in game mode 0 at tutorial step 1, or in
				// one of the listed tutorial states. A second press within touchDeltaTime of the
				// stored time sets twoTouch; otherwise the press time becomes the new reference.
				if ((DataClass.Instance.gameData.gameMode == 0 && (SettingData.Instance.tutorialStep == 1)) || (TutorialControl.Instance != null &&
				    (TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-right") || TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-right-2") ||
				    TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-left") || TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-left2")))) {
					if (twoTouchTime + touchDeltaTime > Time.time) {
						twoTouch = true;
					} else {
						twoTouchTime = Time.time;
					}
				}
            } else if (Input.GetMouseButton(0) && touchStart) {
				// The drag is relative: the player's position at press time plus the pointer's
				// world movement times the sensitivity. With sensitivity 1.5, moving the pointer 2
				// units right puts the player 3 units right of its start, before clamping to the
				// boundary.
				rb.position = backPlayer + (Camera.main.ScreenToWorldPoint(Input.mousePosition) - dragPos) * SettingData.Instance.sensitive;
				rb.position = new Vector3(Mathf.Clamp(rb.position.x, boundary.xMin, boundary.xMax), Mathf.Clamp(rb.position.y, boundary.yMin, boundary.yMax), 0);

				if (!once) {
					// At tutorial step 0, the first drag starts a 5-second wait that then sends
					// the tutorial its TOUCH event. The once flag stops it from starting again
					// until OnEnable clears it.
					if (DataClass.Instance.gameData.gameMode == DCGameMode.Tutorial || SettingData.Instance.tutorialStep == 0) {
						if (TutorialControl.Instance != null && TutorialControl.Instance.tutorialStep == 0) {
							once = true;
							StartCoroutine("WaitStart");
						}
					}
				}
            } else if (Input.GetMouseButtonUp(0) && touchStart) {
                touchStart = false;
            }
            // Releases the drag when the button is no longer held, even if the button-up frame was
            // missed.
            if (!Input.GetMouseButton(0) && touchStart) {
                touchStart = false;
            }
        } else {
            // dragging...
            if (Input.touchCount > 0) {

				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch(i);
					switch (touch.phase) {
					case TouchPhase.Began:
						// Only the first finger down is tracked. Further fingers are ignored until
						// that finger's touch ends or is cancelled.
						if (touchStart == false) {
							touchStart = true;
							touchID = touch.fingerId;
							dragPos = Camera.main.ScreenToWorldPoint(touch.position);
							backPlayer = rb.position;
							if ((DataClass.Instance.gameData.gameMode == 0 && (SettingData.Instance.tutorialStep == 1)) || (TutorialControl.Instance != null &&
							    (TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-right") || TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-right-2") ||
							    TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-left") || TutorialControl.Instance.fsm.ActiveStateName.Equals("wait-2Tap-left2")))) {
								if (twoTouchTime + touchDeltaTime > Time.time) {
									twoTouch = true;
								} else {
									twoTouchTime = Time.time;
								}
							}
						}
						break;
					case TouchPhase.Moved:
						if (touchStart && touchID == touch.fingerId) {
							rb.position = backPlayer + (Camera.main.ScreenToWorldPoint(touch.position) - dragPos) * SettingData.Instance.sensitive;
							rb.position = new Vector3(Mathf.Clamp(rb.position.x, boundary.xMin, boundary.xMax), Mathf.Clamp(rb.position.y, boundary.yMin, boundary.yMax), 0);

							if (!once) {
								if (DataClass.Instance.gameData.gameMode == DCGameMode.Tutorial || SettingData.Instance.tutorialStep == 0) {
									if (TutorialControl.Instance != null && TutorialControl.Instance.tutorialStep == 0) {
										once = true;
										StartCoroutine("WaitStart");
									}
								}
							}
						}
						break;
					case TouchPhase.Canceled:
					case TouchPhase.Ended:
						if (touchID == touch.fingerId) {
							touchStart = false;
						}
						break;
					}
				}
            }
        }
        if (playerRotateTouch) {
            if (twoTouch) {
				twoTouch = false;
                twoTouchTime = 0f;
                DCUtility.soundPopAtOrigin("player_dodged", false);
                if (TutorialControl.Instance != null) {
                    if (TutorialControl.Instance.tutorialStep == 6 || TutorialControl.Instance.tutorialStep == 7 ||
                        TutorialControl.Instance.tutorialStep == 9 || TutorialControl.Instance.tutorialStep == 10) {
                        TutorialControl.Instance.fsm.SendEvent("DOUBLETAP");
                    }
                }
                // From the level position, a double tap turns 90 degrees toward the player's side
                // of the screen: +90 when x is positive, -90 otherwise. From any other angle it
                // returns to 0.
                if (currentAngle == 0f) {
                    if (mainPlayer.transform.position.x > 0) {
                        currentAngle += 90f;
                        rotationStart = true;
                    } else {
                        currentAngle += -90f;
                        rotationStart = true;
                    }
                } else {
                    currentAngle = 0f;
                    rotationStart = true;
                }
            }
        } else {
            // Tilt mode: sideways acceleration beyond ±0.8 picks ±90 degrees, and y acceleration
            // below -0.8 picks 0. Each applies only when it changes the angle.
            if (Input.acceleration.x < -0.8f && currentAngle != -90f) {
                currentAngle = -90f;
                rotationStart = true;
            }
            if (Input.acceleration.x > 0.8f && currentAngle != 90f) {
                currentAngle = 90f;
                rotationStart = true;
            }
            if (Input.acceleration.y < -0.8f && currentAngle != 0f) {
                currentAngle = 0f;
                rotationStart = true;
            }
        }
        if (rotationStart) {
            Quaternion targetRotation = Quaternion.Euler(0, 0, currentAngle);
            // Each frame covers a fraction of the remaining turn, Time.deltaTime times 10, so the
            // rotation slows as it nears the target. Once under 1 degree it snaps to the target
            // and stops.
            mainPlayer.transform.rotation = Quaternion.Slerp(mainPlayer.transform.rotation, targetRotation, Time.deltaTime * 10);
            float angleLeft = Quaternion.Angle(mainPlayer.transform.rotation, targetRotation);
			if (angleLeft < 1f) {
				rotationStart = false;
                mainPlayer.transform.rotation = targetRotation;
            }
        }
    }

	IEnumerator WaitStart() {
		yield return new WaitForSeconds(5f);
		TutorialControl.Instance.fsm.SendEvent("TOUCH");
	}
    /// <summary>
    /// Restart listeners run first, then touch and rotation state are reset before the planes are
    /// reinitialised and their animation starts.
    /// </summary>
    public void StatPlayer() {
		touchStart = false;

        OnPlayerRestart.doAction();

        mainPlayer.transform.rotation = Quaternion.identity;
        currentAngle = 0f;
        playerMg.InitPlanes();
		playerMg.StartAnim();
		
    }

    public void PlayerMoveToOut()
    {
        // Flies the player 50 units along its own up direction over 1.5 seconds, easing in.
        iTween.MoveTo (mainPlayer, iTween.Hash ("position", mainPlayer.transform.position + mainPlayer.transform.up * 50f, "time", 1.5f, "easetype", iTween.EaseType.easeInSine));

        DCUtility.soundPopAtOrigin("player_out", false);
    }
    public void CoinDrop(int coin, Vector3 position)
    {
        StartCoroutine(CoinDropEvent(coin, position));
    }
    IEnumerator CoinDropEvent(int coin, Vector3 position)
    {

		int remainder = coin % 10;
		// Amounts of 100 or more ending in 0 become 20 coin effects, plus one extra effect worth
		// 10 when coin % 20 is 10. For example, 110 gives 20 of 5 and one of 10.
		if (coin >= 100 && remainder == 0) {
			// Here coinEach holds a twentieth of the amount.
			int coinEach = coin / 20;
            for (int i = 0; i < 20; i++)
            {
                GameObject coinPrefab = PrefabProvider.Instance.GetPrefabObject("coin");
                CoinAnim coinAnim = (PoolManagerUtility.Spawn("fx", coinPrefab, null)).GetComponent<CoinAnim>();
				coinAnim.AddCoin(coinEach, position);
				yield return new WaitForSeconds(0.07f);
			}
			if (coin % 20 > 0)
			{
				GameObject coinPrefab = PrefabProvider.Instance.GetPrefabObject("coin");
				CoinAnim coinAnim = (PoolManagerUtility.Spawn("fx", coinPrefab, null)).GetComponent<CoinAnim>();
				coinAnim.AddCoin(10, position);
				yield return new WaitForSeconds(0.07f);
			}
		} else if (coin >= 10) {
			int coinEach = coin / 10;
			for (int i = 0; i < 10; i++)
			{
				GameObject coinPrefab = PrefabProvider.Instance.GetPrefabObject("coin");
				CoinAnim coinAnim = (PoolManagerUtility.Spawn("fx", coinPrefab, null)).GetComponent<CoinAnim>();
				coinAnim.AddCoin(coinEach, position);
				yield return new WaitForSeconds(0.07f);
			}
		}
		// After the first branch remainder is 0, so this loop adds nothing there. Below 10 only
		// this loop runs, and 0 spawns nothing.
		for (int i = 0; i < remainder; i++)
		{
			GameObject coinPrefab = PrefabProvider.Instance.GetPrefabObject("coin");
			CoinAnim coinAnim = (PoolManagerUtility.Spawn("fx", coinPrefab, null)).GetComponent<CoinAnim>();
			coinAnim.AddCoin(1, position);
			yield return new WaitForSeconds(0.1f);
		}
    }
	/// <summary>
	/// Clearing the reference time stops the next press from pairing with an earlier one as a
	/// double tap.
	/// </summary>
	public void InitTwoTouchTime() {
		twoTouchTime = 0;
	}
	public void PlayerDestruction() {
		playerMg.Destruction();
	}
}
