namespace Toolbox.Network
{
  /// <summary>
  /// Registered with the injector in place of the connection: the injector hands out the
  /// connection it provides to every field that asks for a Connection.
  /// </summary>
  public interface ConnectionFactory
  {
    Connection GetConnection ();
  }
}
