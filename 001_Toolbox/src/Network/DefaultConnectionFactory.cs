namespace Toolbox.Network
{
  /// <summary>
  /// Provides the one connection the whole client shares.
  /// </summary>
  public class DefaultConnectionFactory : ConnectionFactory
  {
    private readonly Connection connection = new Connection();

    public Connection GetConnection ()
    {
      return connection;
    }
  }
}
