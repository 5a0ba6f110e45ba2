/*
 * Sends the same 24 scalar and nested ship fields as ShipInfoPacket but none of its collector,
 * storage, mech or technology lists, so the payload ends at additionalBuildDrones. The order
 * differs from ShipInfoPacket, with fuelData and smallTokens coming before lvl. ReadPacketData and
 * WritePacketData keep an identical order, so any change has to be made in both.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet contains ship update: upgrade, buildings, resources and modifiers.
    /// </summary>
    public class ShipUpdatePacket : Packet
    {
        public Int64 shipOid;
        public String name;
        /// <summary>
        /// Nested ProducedResourceData read inline; every later field is located only after its
        /// full layout has been consumed.
        /// </summary>
        public ProducedResourceData fuelData;
        public Int32 smallTokens;
        /// <summary>
        /// Here lvl comes after smallTokens, not directly after name as in ShipInfoPacket.
        /// </summary>
        public Int32 lvl;
        public Int64 shieldExpireTimeMs;
        public Int64 buildEndTime;
        public Int32 currentPlanetId;
        public Int32 technologyPoints;
        /// <summary>
        /// Five building level and build-end pairs follow, research center, fuel generator,
        /// warehouse, crew quarter, hangar, each an int then a long.
        /// </summary>
        public Int32 researchCenterLvl;
        public Int64 researchCenterBuildEnd;
        public Int32 fuelGeneratorLvl;
        public Int64 fuelGeneratorBuildEnd;
        public Int32 warehouseLvl;
        public Int64 warehouseBuildEnd;
        public Int32 crewQuarterLvl;
        public Int64 crewQuarterBuildEnd;
        public Int32 hangarLvl;
        public Int64 hangarBuildEnd;
        /// <summary>
        /// Modifiers travel as doubles; reading any of them at another width would misalign
        /// additionalBuildDrones.
        /// </summary>
        public Double focusRegenMod;
        public Double fuelRegenMod;
        public Double goldProductionMod;
        public Double buildTimeMod;
        public Int32 additionalBuildDrones;

        public ShipUpdatePacket()
            : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            name = protocol.ReadString(buffer);
            fuelData = protocol.ReadPacket<ProducedResourceData>(buffer);
            smallTokens = protocol.ReadInt(buffer);
            lvl = protocol.ReadInt(buffer);
            shieldExpireTimeMs = protocol.ReadLong(buffer);
            buildEndTime = protocol.ReadLong(buffer);
            currentPlanetId = protocol.ReadInt(buffer);
            technologyPoints = protocol.ReadInt(buffer);
            researchCenterLvl = protocol.ReadInt(buffer);
            researchCenterBuildEnd = protocol.ReadLong(buffer);
            fuelGeneratorLvl = protocol.ReadInt(buffer);
            fuelGeneratorBuildEnd = protocol.ReadLong(buffer);
            warehouseLvl = protocol.ReadInt(buffer);
            warehouseBuildEnd = protocol.ReadLong(buffer);
            crewQuarterLvl = protocol.ReadInt(buffer);
            crewQuarterBuildEnd = protocol.ReadLong(buffer);
            hangarLvl = protocol.ReadInt(buffer);
            hangarBuildEnd = protocol.ReadLong(buffer);
            focusRegenMod = protocol.ReadDouble(buffer);
            fuelRegenMod = protocol.ReadDouble(buffer);
            goldProductionMod = protocol.ReadDouble(buffer);
            buildTimeMod = protocol.ReadDouble(buffer);
            // Last field: this method reads nothing after it.
            additionalBuildDrones = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            // Mirrors ReadPacketData field for field, so a change here needs the same change at
            // the same position there.
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteString(buffer, name);
            protocol.WritePacket(buffer, fuelData);
            protocol.WriteInt(buffer, smallTokens);
            protocol.WriteInt(buffer, lvl);
            protocol.WriteLong(buffer, shieldExpireTimeMs);
            protocol.WriteLong(buffer, buildEndTime);
            protocol.WriteInt(buffer, currentPlanetId);
            protocol.WriteInt(buffer, technologyPoints);
            protocol.WriteInt(buffer, researchCenterLvl);
            protocol.WriteLong(buffer, researchCenterBuildEnd);
            protocol.WriteInt(buffer, fuelGeneratorLvl);
            protocol.WriteLong(buffer, fuelGeneratorBuildEnd);
            protocol.WriteInt(buffer, warehouseLvl);
            protocol.WriteLong(buffer, warehouseBuildEnd);
            protocol.WriteInt(buffer, crewQuarterLvl);
            protocol.WriteLong(buffer, crewQuarterBuildEnd);
            protocol.WriteInt(buffer, hangarLvl);
            protocol.WriteLong(buffer, hangarBuildEnd);
            protocol.WriteDouble(buffer, focusRegenMod);
            protocol.WriteDouble(buffer, fuelRegenMod);
            protocol.WriteDouble(buffer, goldProductionMod);
            protocol.WriteDouble(buffer, buildTimeMod);
            protocol.WriteInt(buffer, additionalBuildDrones);
        }
    }
}
