namespace DortebexGames.UnityCommons.Util
{
  /// <summary>
  /// Screen aspect ratios told apart by AspectRatioHelper; WideAxB is A wide by B high, TallBxA the
  /// same screen turned upright.
  /// </summary>
  public enum AspectRatio
  {
    Wide16x10,
    Tall10x16,
    Wide16x9,
    Tall9x16,
    Wide5x3,
    Tall3x5,
    Wide5x4,
    Tall4x5,
    Wide4x3,
    Tall3x4,
    Wide3x2,
    Tall2x3,
  }
}
