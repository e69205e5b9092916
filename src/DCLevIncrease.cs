/// <summary>
/// Serializable pair of an int lev and a float amount, with no behaviour.
/// </summary>
[System.Serializable]
public class DCLevIncrease {
  public int lev;
  public float amount;
}
