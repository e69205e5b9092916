/*
 * Fetches the current time from a web time service in a coroutine and reports it through a
 * callback. On an error or after about five seconds it falls back to the device clock. Awake
 * destroys any extra copy, and also this one when StartFlag.isStart is false. isReady is false
 * while a request runs and true once it ends, success or not.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

#pragma warning disable

public class NTPTime : MonoBehaviour {
  public static NTPTime Instance;

  public bool isReady = false;

  private void Awake() {

    if (Instance != null || !StartFlag.isStart) {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    isReady = false;
  }

  public void GetWWWTime(Action<bool, System.DateTime> timeRecieve) {
    StartCoroutine(GetWWWTimeExecute(timeRecieve));
  }

  public IEnumerator GetWWWTimeExecute(Action<bool, System.DateTime> timeRecieve) {

    float timeOut = 5f;
    float timer = 0f;

    bool failed = false;

    System.DateTime dateTime = System.DateTime.MinValue;

    WWW www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");

    isReady = false;

    while (!www.isDone) {
      if (timer > timeOut) {
        failed = true;
        break;
      }

      // The timer adds scaled frame time, so the five-second limit counts game time.
      timer += Time.deltaTime;
      yield return null;
    }

    long micros = 0;
    // Takes the digits inside time="..." from the reply; the value is divided by 1000 before
    // being added as milliseconds. A reply without them counts as failed.
    if (string.IsNullOrEmpty(www.error) && !failed &&
        long.TryParse(Regex.Match(www.text, @"(?<=\btime="")[^""]*").Value, out micros)) {
      double milliseconds = micros / 1000.0;

      // The epoch DateTime has Unspecified kind, which ToLocalTime treats as UTC.
      dateTime = new System.DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
      isReady = true;

      if ( timeRecieve != null )
        timeRecieve(true, dateTime);
    }
    else {
      isReady = true;

      if ( timeRecieve != null )
        timeRecieve(false, System.DateTime.Now);
    }
  }
}
