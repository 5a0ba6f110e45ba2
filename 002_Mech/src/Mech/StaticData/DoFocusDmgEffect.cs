/*
 * Focus damage effect carrying one integer FocusDmg amount.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class DoFocusDmgEffect : ADoFocusDmgEffect
    {
        public int FocusDmg;
    }
}
