/*
 * Leaf gacha entry: an item id paired with its Wage.
 */
namespace Mech.StaticData
{
    public class GachaItem
    {
        public int ItemId;
        public int Wage;
    }
}
