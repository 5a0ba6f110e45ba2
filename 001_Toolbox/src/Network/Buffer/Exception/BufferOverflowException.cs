namespace Toolbox.Network.Buffer.Exception
{
  /// <summary>
  /// Thrown when a write needs more room than remains before the buffer's limit.
  /// </summary>
  public class BufferOverflowException : System.Exception
  {
    public BufferOverflowException (int needed, int remaining)
      : base(string.Format("Write of {0} bytes with only {1} remaining", needed, remaining))
    {
    }
  }
}
