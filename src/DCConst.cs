/// <summary>
/// Static game constants and tuning tables: resource and file settings, ad and reward timers, a
/// per-stage base enemy HP table, boss HP formulas built on a chapter HP, and a two-way map between
/// item IDs and small numbers. The boss formulas take the chapter from the stage index in blocks of
/// 11, so stages 0..43 (maxStage 44) span chapters 1..4.
/// </summary>
public class DCConst {
  public const string resourceFileDataPath = "data/";
  public const string encryptKey1 = "XXXXXXX1";
  public const string encryptKey2 = "XXXXXXX2";
  public const string fileExtString = ".bytes";
  public const int resourceLifeCount = 2;

  public const int dataVer = 0;

  /// <summary>
  /// Unlike the consts around them, these rates are static fields, so code can change them at run
  /// time.
  /// </summary>
  public static int flowerRate_Easy = 1000;
  public static int flowerRate_Normal = 850;
  public static int flowerRate_Hard = 800;


  /// <summary>
  /// 출석체크 보상갯수
  /// </summary>
  public const int maxAttendance = 7;

  /// <summary>
  /// 평점 팝업 뜨는 시간
  /// </summary>
  public const float ratePopTime = 300f; // 5 min

  /// <summary>
  /// 사운드 사용 주기
  /// </summary>
  public const float soundDisableTime = 0.5f;

  public const float loadingTime = 0.5f;

  public const string email = "support@goldflower.example";
  public const string emailSubject = "Gold Flower_Q&A";
  public const string emailBody = "contents : ";
  public const string reviewURL = "https://play.google.com/store/apps/details?id=com.example.goldflower";


  public const int shopInterstitalAdIntervalMin = 60;
  public const int videoIntervalMin = 15;
  public const int videoRewardCost = 500;
  public const int videoRewardIntervalMin = 20;

  public const int interstitialInterval = 5;


  public const float bossTime = 60f;

  /// <summary>
  /// Looks up the base HP for a stage index. The table covers 0..43, matching maxStage. Any other
  /// value, including a negative one, falls to the default of 10, the same as stage 0.
  /// </summary>
  public static int GetBaseEnemyHP(int stage) {
    switch( stage ) {
        case   0: return           10 ;
        case   1: return           11 ;
        case   2: return           12 ;
        case   3: return           13 ;
        case   4: return           14 ;
        case   5: return           15 ;
        case   6: return           16 ;
        case   7: return           17 ;
        case   8: return           18 ;
        case   9: return           19 ;
        // Stages 10 and 11 both get 20.
        case  10: return           20 ;
        case  11: return           20 ;
        case  12: return           21 ;
        case  13: return           22 ;
        case  14: return           23 ;
        case  15: return           24 ;
        case  16: return           25 ;
        case  17: return           26 ;
        case  18: return           27 ;
        case  19: return           28 ;
        case  20: return           29 ;
        case  21: return           30 ;
        case  22: return           30 ;
        case  23: return           31 ;
        case  24: return           32 ;
        case  25: return           33 ;
        case  26: return           34 ;
        case  27: return           35 ;
        case  28: return           36 ;
        case  29: return           37 ;
        case  30: return           38 ;
        case  31: return           39 ;
        case  32: return           40 ;
        // From here the values restart at 30 and climb back to 40 by stage 43. Stage 22 also
        // repeats 30.
        case  33: return           30 ;
        case  34: return           31 ;
        case  35: return           32 ;
        case  36: return           33 ;
        case  37: return           34 ;
        case  38: return           35 ;
        case  39: return           36 ;
        case  40: return           37 ;
        case  41: return           38 ;
        case  42: return           39 ;
        case  43: return           40 ;
        default : return           10 ;
    }
  }

  /// <summary>
  /// Mid-boss HP is seven times the chapter HP plus 10 per stage within the chapter. For stage 13,
  /// chapter 13/11+1 = 2 gives 200 and 13 % 11 = 2 gives 20, so (200 + 20) * 7 = 1540.
  /// </summary>
  public static int GetMidBossHP(int stage) {

    int chepterHP = GetChepterHP(stage/11 + 1);
    int stageHP = stage % 11 * 10;

    return (chepterHP + stageHP) * 7;
  }

  /// <summary>
  /// 그 챕터의 보스시 부여할 체력을 반환한다.
  /// </summary>
  /// <returns>The chepter.</returns>
  /// <param name="chapter">1~4</param>
  public static int GetChepterHP( int chapter ) {
    // Chapters 3 and 4 share 300, and any chapter outside 1..4 falls back to 100.
    switch ( chapter ) {
    case 1:
      return 100;
    case 2:
      return 200;
    case 3:
      return 300;
    case 4:
      return 300;
    default:
      return 100;
    }
  }

  /// <summary>
  /// Uses the same base as GetMidBossHP but multiplies by 300. Stage 43 gives chapter 4 (300) plus
  /// 10 * 10, so 400 * 300 = 120000.
  /// </summary>
  public static int GetBigBossHP(int stage) {
    int chepterHP = GetChepterHP(stage/11 + 1);
    int stageHP = stage % 11 * 10;
    return (chepterHP + stageHP) * 300;
  }

  /// <summary>
  /// Maps item IDs 10, 20, 50, 100 and 200 to 1..5, and Number2ItemID is its inverse. Both return 0
  /// for unknown input, so 0 maps to 0 either way.
  /// </summary>
  public static int ItemID2Number(int itemID) {
    switch( itemID ) {
    case 10 : return 1;
    case 20 : return 2;
    case 50 : return 3;
    case 100 : return 4;
    case 200 : return 5;
    default : return 0;
    }
  }

  public static int Number2ItemID(int num) {
    switch( num ) {
        case 1: return 10;
        case 2: return 20;
        case 3: return 50;
        case 4: return 100;
        case 5: return 200;
        default: return 0;
    }
  }

	public const int maxDodgeItem = 6;
  public const int maxStage = 44;

  public const float waitOutside = 0.2f;





}
