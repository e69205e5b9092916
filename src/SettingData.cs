/*
 * Keeps the player's settings on one MonoBehaviour instance and stores them in Unity PlayerPrefs.
 * On enable it derives a byte key from a generated seed, then loads every setting and the 22
 * stage-flower values, with each field falling back to a default when its pref is missing.
 * SaveSetting writes the same keys back. Ad timestamps, the attendance day and total play time go
 * through SetSequreString and GetSequreString, which hash the pref name and TripleDES-encrypt the
 * value with that key. The counter properties read and write PlayerPrefs directly, with no caching
 * in fields.
 */
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingData : MonoBehaviour
{
    public float musicVolume = 1;
    public float effectVolume = 1;
    public int fps = 60;
    public string controlType = "drag";
    public int controlSideType;
    public int tipEnable = 1;
    public int vSyncEnable = 1;
    public string language = "english";
    public float sensitive = 1;
    public int socialLogin = 0;
    public int facebookState = 0;
    public int twitterState = 0;
    public int tutorialStep = 0;
    public int primaryWeaponTipSeen = 0;
    public int secondaryWeaponTipSeen = 0;
    public List<int> stageFlower;

    #region 변수
    public string lastShopInterstitalAd = string.Empty;
    public string lastFreeCoinVideoAd = string.Empty;
    public string lastFreeCoinVideoAd2 = string.Empty;
    public string lastShieldVideoAd = string.Empty;
    public string lastResurrectionVideoAd = string.Empty;
    public string lastAttendanceDay = string.Empty;

    /// <summary>
    /// The setter re-checks every threshold each time it is called. For example, setting 12
    /// requests the unlocks for 1 and 10 again, not only for newly crossed thresholds.
    /// </summary>
    public int VideoCount
    {
        get { return PlayerPrefs.GetInt("videoCount", 0); }
        set
        {
            PlayerPrefs.SetInt("videoCount", value);
            if (value >= 1) AchievementHandler.Instance.DoAchievementUnlock("CgkIg92ttsEVEAIQFQ");
            if (value >= 10) AchievementHandler.Instance.DoAchievementUnlock("CgkIg92ttsEVEAIQFg");
            if (value >= 100) AchievementHandler.Instance.DoAchievementUnlock("CgkIg92ttsEVEAIQFw");
        }
    }

    public int PresentCount
    {
        get { return PlayerPrefs.GetInt("presentCount", 0); }
        set
        {
            PlayerPrefs.SetInt("presentCount", value);
            if (value >= 1) AchievementHandler.Instance.DoAchievementUnlock("CgkIg92ttsEVEAIQGA");
            if (value >= 10) AchievementHandler.Instance.DoAchievementUnlock("CgkIg92ttsEVEAIQGQ");
            if (value >= 100) AchievementHandler.Instance.DoAchievementUnlock("CgkIg92ttsEVEAIQGg");
        }
    }

    public int ReviewFirst
    {
        get { return PlayerPrefs.GetInt("reviewFirst", 0); }
        set { PlayerPrefs.SetInt("reviewFirst", value); }
    }

    public int ReviewSecond
    {
        get { return PlayerPrefs.GetInt("reviewSecond", 0); }
        set { PlayerPrefs.SetInt("reviewSecond", value); }
    }

    public int ReviewThird
    {
        get { return PlayerPrefs.GetInt("reviewThird", 0); }
        set { PlayerPrefs.SetInt("reviewThird", value); }
    }

    public int ReviewFourth
    {
        get { return PlayerPrefs.GetInt("reviewFourth", 0); }
        set { PlayerPrefs.SetInt("reviewFourth", value); }
    }

    /// <summary>
    /// Stored as text through the encrypted pref. When the pref is missing, GetSequreString returns
    /// an empty string, TryParse fails, and the getter returns 0.
    /// </summary>
    public double TotalPlayTime
    {
        set
        {
            string val = value.ToString();
            SetSequreString("totalPlayTime", val, enter);
        }
        get
        {
            string play = GetSequreString("totalPlayTime", enter);
            double temp;
            double.TryParse(play, out temp);
            return temp;
        }
    }
    #endregion

    #region Singleton

    public static SettingData Instance;

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        // Keeps only the first instance, and only when StartFlag.isStart is set. Any later or
        // early instance destroys its GameObject.
        if (Instance != null  || !StartFlag.isStart)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Computes the system-language code first, but a saved "language" pref always wins. Any system
    /// language not listed falls back to "english".
    /// </summary>
    public static string GetLanCodeAtAppStart()
    {
        string lanCode = "english";

        // 지역국가별 언어 사용하기.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English: lanCode = "english"; break;
            case SystemLanguage.Korean: lanCode = "korean"; break;
            case SystemLanguage.German: lanCode = "german"; break;
            case SystemLanguage.French: lanCode = "french"; break;
            case SystemLanguage.Portuguese: lanCode = "portuguese"; break;
            case SystemLanguage.Russian: lanCode = "russian"; break;
            case SystemLanguage.Japanese: lanCode = "japanese"; break;
            case SystemLanguage.Vietnamese: lanCode = "vietnamese"; break;
            case SystemLanguage.Spanish: lanCode = "spanish"; break;
            case SystemLanguage.Italian: lanCode = "italian"; break;
            case SystemLanguage.Indonesian: lanCode = "indonesia"; break;
            case SystemLanguage.ChineseSimplified: lanCode = "simplified"; break;
            case SystemLanguage.ChineseTraditional: lanCode = "traditional"; break;
            case SystemLanguage.Thai: lanCode = "thai"; break;
        }

        if (PlayerPrefs.HasKey("language"))
            return PlayerPrefs.GetString("language");

        return lanCode;
    }

    public void LoadSetting()
    {
        // 사운드 설정
        musicVolume = PlayerPrefs.HasKey("musicVolume") ? PlayerPrefs.GetFloat("musicVolume") : 1;
        effectVolume = PlayerPrefs.HasKey("effectVolume") ? PlayerPrefs.GetFloat("effectVolume") : 1;

        // 프레임 설정
        fps = PlayerPrefs.HasKey("fps") ? PlayerPrefs.GetInt("fps") : 60;

        // 도움말 설정
        tipEnable = PlayerPrefs.HasKey("tipEnable") ? PlayerPrefs.GetInt("tipEnable") : 1;
        vSyncEnable = PlayerPrefs.HasKey("vSyncEnable") ? PlayerPrefs.GetInt("vSyncEnable") : 1;

        // 조종모드 설정
        controlType = PlayerPrefs.HasKey("controlType") ? PlayerPrefs.GetString("controlType") : "drag";

        // Comes from GetLanCodeAtAppStart, so a saved language choice overrides the device
        // language.
        language = GetLanCodeAtAppStart();

        // 감도설정
        sensitive = PlayerPrefs.HasKey("sensitive") ? PlayerPrefs.GetFloat("sensitive") : 1;

        // 소셜로그인 로딩
        socialLogin = PlayerPrefs.HasKey("socialLogin") ? PlayerPrefs.GetInt("socialLogin") : 0;

        // 조작방식 좌우
        controlSideType = PlayerPrefs.HasKey("controlSideType") ? PlayerPrefs.GetInt("controlSideType") : 0;

        // 페이스북
        facebookState = PlayerPrefs.HasKey("facebookState") ? PlayerPrefs.GetInt("facebookState") : 0;

        // 트위터
        twitterState = PlayerPrefs.HasKey("twitterState") ? PlayerPrefs.GetInt("twitterState") : 0;

        // 보안 관련
        lastShopInterstitalAd = GetSequreString("lastShopInterstitalAd", enter);
        lastFreeCoinVideoAd = GetSequreString("lastFreeCoinVideoAd", enter);
        lastFreeCoinVideoAd2 = GetSequreString("lastFreeCoinVideoAd2", enter);
        lastShieldVideoAd = GetSequreString("lastShieldVideoAd", enter);
        lastResurrectionVideoAd = GetSequreString("lastResurrectionVideoAd", enter);
        lastAttendanceDay = GetSequreString("lastAttendanceDay", enter);

        // 튜토리얼 관련
        tutorialStep = PlayerPrefs.HasKey("tutorialStep") ? PlayerPrefs.GetInt("tutorialStep") : 0;

        primaryWeaponTipSeen = PlayerPrefs.HasKey("primaryWeaponTipSeen") ? PlayerPrefs.GetInt("primaryWeaponTipSeen") : 0;
        secondaryWeaponTipSeen = PlayerPrefs.HasKey("secondaryWeaponTipSeen") ? PlayerPrefs.GetInt("secondaryWeaponTipSeen") : 0;

        // Raises any sensitivity below 1 to 1. For example, a stored 0.5 loads as 1.
        if (sensitive < 1f)
            sensitive = 1f;

        Localization.language = language;

        // These two lines always apply vSync 1 and 30 frames per second, whatever the loaded fps
        // and vSyncEnable values are.
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 30;
        // Passes only 0 or 1 as the volume. For example, a saved musicVolume of 0.4 is applied as
        // 1.
        MusicManager.setVolume(musicVolume == 0 ? 0 : 1, 0);

        Application.runInBackground = false;
    }

    public void LoadStageFlowerStep()
    {
        stageFlower = new List<int>();
        // Reads prefs "stageFlower-0" through "stageFlower-21", and any missing entry becomes 0.
        for (int i = 0; i < 22; i++)
        {
            int value = PlayerPrefs.HasKey("stageFlower-" + i) ? PlayerPrefs.GetInt("stageFlower-" + i) : 0;
            stageFlower.Add(value);
        }
    }

    /// <summary>
    /// Writes the same pref keys that LoadSetting reads. The stage-flower list is saved separately
    /// by SaveStageFlowerStep.
    /// </summary>
    public void SaveSetting()
    {
        // 사운드 설정
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("effectVolume", effectVolume);

        // 프레임 설정
        PlayerPrefs.SetInt("fps", fps);

        // 도움말 설정
        PlayerPrefs.SetInt("tipEnable", tipEnable);
        PlayerPrefs.SetInt("vSyncEnable", vSyncEnable);

        // 조종모드 설정
        PlayerPrefs.SetString("controlType", controlType);

        PlayerPrefs.SetString("language", language);

        // 감도설정
        PlayerPrefs.SetFloat("sensitive", sensitive);

        // 소셜로그인 저장
        PlayerPrefs.SetInt("socialLogin", socialLogin);

        // 조종방식 좌우변경
        PlayerPrefs.SetInt("controlSideType", controlSideType);

        // 페이스북
        PlayerPrefs.SetInt("facebookState", facebookState);

        // 트위터
        PlayerPrefs.SetInt("twitterState", twitterState);

        // 보안 관련
        SetSequreString("lastShopInterstitalAd", lastShopInterstitalAd, enter);
        SetSequreString("lastFreeCoinVideoAd", lastFreeCoinVideoAd, enter);
        SetSequreString("lastFreeCoinVideoAd2", lastFreeCoinVideoAd2, enter);
        SetSequreString("lastShieldVideoAd", lastShieldVideoAd, enter);
        SetSequreString("lastResurrectionVideoAd", lastResurrectionVideoAd, enter);
        SetSequreString("lastAttendanceDay", lastAttendanceDay, enter);

        // 튜토리얼 관련
        PlayerPrefs.SetInt("tutorialStep", tutorialStep);

        PlayerPrefs.SetInt("primaryWeaponTipSeen", primaryWeaponTipSeen);
        PlayerPrefs.SetInt("secondaryWeaponTipSeen", secondaryWeaponTipSeen);
    }


    public void SaveStageFlowerStep()
    {
        // Needs stageFlower to hold at least 22 entries. Before LoadStageFlowerStep has run, the
        // list is null and this throws.
        for (int i = 0; i < 22; i++)
        {
            PlayerPrefs.SetInt("stageFlower-" + i, stageFlower[i]);
        }
    }



    void OnEnable()
    {
        string seed = string.Empty;
        for (int i = 0; i < 10; i++)
        {
            seed += Convert.ToString((char)(97 + (i * 17) % 26));
        }
        // enter must be set before LoadSetting runs, because the encrypted fields are decrypted
        // with it.
        enter = GetSecretKey(seed);

        LoadSetting();
        LoadStageFlowerStep();
    }

    #endregion

    #region Manipulation

    /// <summary>
    /// MD5 always yields 16 bytes, which TripleDES accepts as a key length.
    /// </summary>
    public byte[] GetSecretKey(string seedKey)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] secret = md5.ComputeHash(Encoding.UTF8.GetBytes(seedKey));
        return secret;
    }

    // 보안 강화 저장.
    // 키를 시드값으로 md5를 구하고 복합값을 생성
    public static void SetSequreString(string _key, string _value, byte[] _secret)
    {
        MD5 md5 = MD5.Create();
        byte[] keyOrigin = md5.ComputeHash(Encoding.UTF8.GetBytes(_key));
        // Turns the hash bytes into the pref name with UTF-8 decoding. GetSequreString repeats
        // exactly the same steps, so both methods arrive at the same name for a given key.
        string key = Encoding.UTF8.GetString(keyOrigin);

        byte[] originalBytes = Encoding.UTF8.GetBytes(_value);
        TripleDES des = new TripleDESCryptoServiceProvider();
        des.Key = _secret;
        des.Mode = CipherMode.ECB;
        ICryptoTransform encryptor = des.CreateEncryptor();

        // Uses ECB mode and the provider's default padding, and the cipher bytes are stored as
        // Base64 text.
        byte[] encryptedBytes = encryptor.TransformFinalBlock(originalBytes, 0, originalBytes.Length);
        string value = Convert.ToBase64String(encryptedBytes);
        PlayerPrefs.SetString(key, value);
    }

    public static string GetSequreString(string _key, byte[] _secret)
    {
        MD5 md5 = MD5.Create();
        byte[] keyOrigin = md5.ComputeHash(Encoding.UTF8.GetBytes(_key));
        string key = Encoding.UTF8.GetString(keyOrigin);

        // A missing pref gives an empty string rather than an exception, which callers treat as
        // never set.
        if (!PlayerPrefs.HasKey(key))
        {
            return string.Empty;
        }

        string value = PlayerPrefs.GetString(key);
        // Throws FormatException if the stored text is not valid Base64.
        byte[] encryptedBytes = Convert.FromBase64String(value);
        TripleDES des = new TripleDESCryptoServiceProvider();
        des.Key = _secret;
        des.Mode = CipherMode.ECB;
        ICryptoTransform decryptor = des.CreateDecryptor();

        byte[] valueOrigin = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
        string val = Encoding.UTF8.GetString(valueOrigin);

        return val;
    }

    #endregion


    #region 출석
    public void CheckAttendanceDay()
    {
        // On the first check, the attendance day is recorded as today in round-trip "o" format,
        // and every setting is saved along with it.
        if (string.IsNullOrEmpty(lastAttendanceDay))
        {
            lastAttendanceDay = System.DateTime.Today.ToString("o");
            SaveSetting();
            return;
        }

        DateTime myDate = DateTime.Parse(Instance.lastAttendanceDay);
        // DateTime.Today is midnight, so a date stored from an earlier Today gives a whole number
        // of days. For example, a value stored two days ago gives 2 and is replaced with today,
        // while the same day gives 0 and nothing changes.
        int result = DateTime.Today.Subtract(myDate).Days;

        if (result > 0)
        {
            lastAttendanceDay = System.DateTime.Today.ToString("o");
            SaveSetting();
        }
    }

    /// <summary>
    /// Sets all 22 flower entries to 0 and writes each one to PlayerPrefs straight away.
    /// </summary>
    private void DayIsChanged()
    {
        for (int i = 0; i < 22; i++)
        {
            stageFlower[i] = 0;
            PlayerPrefs.SetInt("stageFlower-" + i, stageFlower[i]);
        }
    }


    #endregion

    /// <summary>
    /// Key bytes set in OnEnable and passed to every SetSequreString and GetSequreString call on
    /// this instance.
    /// </summary>
    public byte[] enter;
    public DCAction<string> OnSettingChange;
}
