/*
 * Bomb decay kinds; the implicit values give None 0, Linear 1 and Exponential 2.
 */
namespace Xft
{
    public enum BOMBDECAYTYPE
    {
        None,
        Linear,
        Exponential
    }
}
