/*
 * Affector kinds with implicit values starting at 0, so order matters: RotateAffector is 0 and
 * DragAffector is 11. Inserting a member renumbers every member after it.
 */
namespace Xft
{
    public enum AFFECTORTYPE
    {
        RotateAffector,
        UVAffector,
        UVRotAffector,
        ScaleAffector,
        ColorAffector,
        GravityAffector,
        BombAffector,
        AirFieldAffector,
        JetAffector,
        VortexAffector,
        TurbulenceAffector,
        DragAffector,
    };
}
