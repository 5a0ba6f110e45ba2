namespace Mech.Model.Ship
{
    /// <summary>
    /// Building: under construction at level 1 (a first build). Upgrading: under construction at
    /// a higher level. Idle: not under construction.
    /// </summary>
    public enum BuildingStatus
    {
        Idle,
        Building,
        Upgrading
    }
}
