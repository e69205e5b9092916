/*
 * Sound, music and control settings on a component that sets the static Instance to itself in each
 * Awake.
 */
using UnityEngine;

[System.Serializable]
public class DCSettingData{
  public bool enableSound;
  public bool enableMusic;
  public float soundVolume;
  public float musicVolume;

  public DCControlType controlType;
}

public class DCSetting : MonoBehaviour {
  public DCSettingData data;

  public static DCSetting Instance;

  void Awake() {
    Instance = this;
  }
}
