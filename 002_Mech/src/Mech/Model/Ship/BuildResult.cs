namespace Mech.Model.Ship
{
    /// <summary>
    /// The outcome of a build, upgrade, instant-build, assemble or disassemble request. Any value
    /// but SUCCESS is shown to the player by name. Travels as one byte, the index in declaration
    /// order.
    /// </summary>
    public enum BuildResult
    {
        SUCCESS,
        ERROR
    }
}
