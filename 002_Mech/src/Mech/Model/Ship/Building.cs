using Mech.StaticData;

namespace Mech.Model.Ship
{
    /// <summary>
    /// A building on a ship (the ship itself included), seen apart from its template type.
    /// BuildingImpl&lt;T&gt; implements it.
    /// </summary>
    public interface Building
    {
        long UniqueId { get; }

        long ShipUniqueId { get; }

        BuildingType BuildingType { get; }

        BuildingStatus BuildingStatus { get; }

        /// <summary>
        /// The template in force; mid-upgrade, still the previous level.
        /// </summary>
        BuildingTemplate CurrentTemplate { get; }

        /// <summary>
        /// The newest template, even mid-upgrade.
        /// </summary>
        BuildingTemplate BuildingTemplate { get; }

        /// <summary>
        /// Server time in milliseconds when the running construction ends.
        /// </summary>
        long BuildEndTime { get; }

        bool IsUnderConstruction { get; }

        /// <summary>
        /// Diamonds needed to finish the running construction now.
        /// </summary>
        int InstantFinishCost { get; }

        /// <summary>
        /// 0 to 1.
        /// </summary>
        float BuildProgress { get; }

        string BuildingTimer { get; }

        bool HasProgress { get; set; }
    }
}
