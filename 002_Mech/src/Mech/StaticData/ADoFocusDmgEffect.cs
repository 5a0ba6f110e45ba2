/*
 * Empty Effect subclass that DoFocusDmgEffect derives from, adding no members.
 */
using Mech.StaticData;
namespace Mech.StaticData
{

    public class ADoFocusDmgEffect : Effect
    {
    }
}
