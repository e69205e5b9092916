using System;
using UnityEngine;
using UnityEngine.UI;

public class NTPTimeTest : MonoBehaviour {

  public Text timeText;

  public void ButtonAct_GetTime() {
    // Expects an NTPTime in the scene; with none, ntpTime is null and the call throws.
    var ntpTime = FindObjectOfType<NTPTime>();
    ntpTime.GetWWWTime((isSuccess, nowSave) => {
      // Subtracts seven hours from the returned local time before converting it to UTC.
      timeText.text = (isSuccess ? " > " : "X ") + "now : " + nowSave +
                      "\npst :" + TimeZoneInfo.ConvertTimeToUtc(nowSave.AddHours(-7));
    });
  }
}
