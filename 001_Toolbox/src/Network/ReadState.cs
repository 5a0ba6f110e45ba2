namespace Toolbox.Network
{
  /// <summary>
  /// Where reading a packet stands: Start reads its size next, Continue waits for the rest of a
  /// packet whose size was already read.
  /// </summary>
  public enum ReadState
  {
    Start,
    Continue
  }
}
