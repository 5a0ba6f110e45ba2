namespace Toolbox.Network.Buffer.Exception
{
  /// <summary>
  /// Thrown when a read needs more bytes than remain before the buffer's limit.
  /// </summary>
  public class BufferUnderflowException : System.Exception
  {
    public BufferUnderflowException (int needed, int remaining)
      : base(string.Format("Read of {0} bytes with only {1} remaining", needed, remaining))
    {
    }
  }
}
