/*
 * Serializes a full ship snapshot: identity and name, level, nested fuel production data, tokens,
 * timers, per-building levels with build end times, four double modifiers and a drone count,
 * followed by four variable-length lists of nested packets (gold collectors, gold storages, mechs,
 * technologies). ReadPacketData and WritePacketData walk the fields in the same order. Each list
 * is preceded by a short count that the reader uses to size its array before reading that many
 * nested packets. Moving, adding or removing a field in one method but not the other misaligns
 * every field after it.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains information about ship.
    /// </summary>
    public class ShipInfoPacket : Packet
    {
        public Int64 shipOid;
        public String name;
        public Int32 lvl;
        /// <summary>
        /// Nested ProducedResourceData whose bytes are laid out by that type's own read and write
        /// methods, inline between lvl and smallTokens.
        /// </summary>
        public ProducedResourceData fuelData;
        public Int32 smallTokens;
        public Int64 shieldExpireTimeMs;
        public Int64 buildEndTime;
        public Int32 currentPlanetId;
        public Int32 technologyPoints;
        /// <summary>
        /// Five building entries follow, each a level int immediately followed by its build end
        /// long, in the order research center, fuel generator, warehouse, crew quarter, hangar.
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
        /// The four modifiers are doubles sent in the order focus, fuel, gold production, build
        /// time.
        /// </summary>
        public Double focusRegenMod;
        public Double fuelRegenMod;
        public Double goldProductionMod;
        public Double buildTimeMod;
        public Int32 additionalBuildDrones;
        /// <summary>
        /// All four arrays must be non-null before writing, since WritePacketData reads Length on
        /// each; an empty array writes a zero count and no elements.
        /// </summary>
        public GoldCollectorInfoPacket[] collectors;
        public GoldStorageInfoPacket[] storages;
        public FullMechInfoPacket[] mechs;
        public TechnologyInfo[] technologies;


        public ShipInfoPacket() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            name = protocol.ReadString(buffer);
            lvl = protocol.ReadInt(buffer);
            // Read right after lvl, whereas ShipUpdatePacket places fuelData before smallTokens
            // and lvl, so the two ship packets cannot share a reader.
            fuelData = protocol.ReadPacket<ProducedResourceData>(buffer);
            smallTokens = protocol.ReadInt(buffer);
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
            additionalBuildDrones = protocol.ReadInt(buffer);

            // The count is taken with buffer.getShort() rather than through the protocol, so it
            // has to match what protocol.WriteShort writes. A count of 0 gives an empty array and
            // skips the loop; a negative count makes the array allocation throw OverflowException.
            collectors = new GoldCollectorInfoPacket[buffer.getShort()];
            for (int i = 0;i<collectors.Length;i++)
                collectors[i] = protocol.ReadPacket<GoldCollectorInfoPacket>(buffer);

            // Storages follow only after every collector has been read, so a wrong collector count
            // shifts all later lists.
            storages = new GoldStorageInfoPacket[buffer.getShort()];
            for (int i = 0; i < storages.Length; i++)
                storages[i] = protocol.ReadPacket<GoldStorageInfoPacket>(buffer);

            // Mechs are FullMechInfoPacket records read with their own layout, after the storages.
            mechs = new FullMechInfoPacket[buffer.getShort()];
            for (int i = 0; i < mechs.Length; i++)
                mechs[i] = protocol.ReadPacket<FullMechInfoPacket>(buffer);

            // Technologies come last, each a two-int TechnologyInfo, so the packet ends after the
            // final one.
            technologies = new TechnologyInfo[buffer.getShort()];
            for (int i = 0; i < technologies.Length; i++)
                technologies[i] = protocol.ReadPacket<TechnologyInfo>(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            // Field for field, the write order mirrors ReadPacketData: the same 24 leading fields
            // as ShipUpdatePacket, but lvl sits before fuelData here.
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteString(buffer, name);
            protocol.WriteInt(buffer, lvl);
            protocol.WritePacket(buffer, fuelData);
            protocol.WriteInt(buffer, smallTokens);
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

            // WriteShort receives the int Length, and the reader gets it back through getShort,
            // which holds at most 32,767, so a longer list cannot be counted correctly.
            protocol.WriteShort(buffer, collectors.Length);
            for(int i = 0; i < collectors.Length; i++)
                protocol.WritePacket(buffer, collectors[i]);

            // Each list's count is written just before its elements, mirroring the read side's
            // allocate-then-fill sequence.
            protocol.WriteShort(buffer, storages.Length);
            for (int i = 0; i < storages.Length; i++)
                protocol.WritePacket(buffer, storages[i]);

            // The mech and technology lists follow the same count-then-elements pattern, in the
            // order the reader expects.
            protocol.WriteShort(buffer, mechs.Length);
            for (int i = 0; i < mechs.Length; i++)
                protocol.WritePacket(buffer, mechs[i]);

            protocol.WriteShort(buffer, technologies.Length);
            for (int i = 0; i < technologies.Length; i++)
                protocol.WritePacket(buffer, technologies[i]);
        }
    }
}
