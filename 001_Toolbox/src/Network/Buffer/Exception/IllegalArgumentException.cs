namespace Toolbox.Network.Buffer.Exception
{
  /// <summary>
  /// Thrown for an argument outside what the callee accepts, e.g. a buffer position past its limit.
  /// </summary>
  public class IllegalArgumentException : System.Exception
  {
    public IllegalArgumentException (string message) : base(message)
    {
    }
  }
}
