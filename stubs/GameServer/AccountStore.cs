// Stand-in for the game server: the accounts, kept in memory, and the state a new account starts
// with (one level-1 ship with a gold collector, a gold storage and one assembled mech of the
// static data's common parts, and a spare set of these parts in storage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Mech.Model.MechParts;
using Mech.StaticData;

namespace GameServer
{
  internal class AccountStore
  {
    private const int FIRST_ACCOUNT_NUMBER = 100001;
    private const string PASSWORD_CHARACTERS = "abcdefghijkmnpqrstuvwxyz23456789";
    private const int PASSWORD_LENGTH = 8;

    private const int STARTING_SHIP_LVL = 1;
    private const int STARTING_BUILDING_LVL = 1;
    private const int STARTING_GOLD = 500;
    private const int STARTING_DIAMONDS = 10;
    private const int STARTING_PARTS_CAPACITY = 20;
    private const string STARTING_SHIP_NAME = "Ship 1";
    private const string STARTING_MECH_NAME = "Mech 1";
    // A pilot's skill slots.
    private const int PILOT_SKILLS = 3;

    private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    private readonly StaticData staticData;
    private readonly int startingColorRgb;
    private long lastOid;

    /// <summary>
    /// Draws the skills of the parts it creates.
    /// </summary>
    internal Random Random = new Random();

    internal AccountStore (StaticData staticData, int startingColorRgb)
    {
      this.staticData = staticData;
      this.startingColorRgb = startingColorRgb;
    }

    /// <summary>
    /// Null when no account has this identifier.
    /// </summary>
    internal Account Find (string uniqueIdentifier)
    {
      Account account;
      accounts.TryGetValue(uniqueIdentifier ?? "", out account);
      return account;
    }

    /// <summary>
    /// Null when no account has this player oid.
    /// </summary>
    internal Account FindByOid (long playerOid)
    {
      return accounts.Values.FirstOrDefault(account => account.PlayerOid == playerOid);
    }

    internal IEnumerable<Account> All
    {
      get { return accounts.Values; }
    }

    internal Account Create (string playerName, long now)
    {
      Account account = new Account
      {
        PlayerOid = NextOid(),
        UniqueIdentifier = (FIRST_ACCOUNT_NUMBER + accounts.Count).ToString(),
        Password = RandomNumberGenerator.GetString(PASSWORD_CHARACTERS, PASSWORD_LENGTH),
        PlayerName = playerName,
        // In no war yet.
        Rank = -1,
        Diamonds = STARTING_DIAMONDS,
        PartsBaseCapacity = STARTING_PARTS_CAPACITY
      };
      account.Ships.Add(CreateStartingShip(now));
      // A spare set of the same parts, enough to assemble a second mech in the hangar.
      account.StoredParts.AddRange(StartingParts().Values.Select(CreatePart));
      accounts[account.UniqueIdentifier] = account;
      return account;
    }

    internal long NextOid ()
    {
      return ++lastOid;
    }

    private ShipState CreateStartingShip (long now)
    {
      ShipState ship = new ShipState
      {
        Oid = NextOid(),
        Name = STARTING_SHIP_NAME,
        Lvl = STARTING_SHIP_LVL,
        Fuel = staticData.FuelGeneratorData.FuelGeneratorList[0].MaxFuel,
        FuelTime = now
      };
      ship.Collectors.Add(new GoldCollectorState
      {
        Oid = NextOid(),
        Lvl = STARTING_BUILDING_LVL,
        GoldTime = now
      });
      ship.Storages.Add(new GoldStorageState
      {
        Oid = NextOid(),
        Lvl = STARTING_BUILDING_LVL,
        Gold = Math.Min(STARTING_GOLD, staticData.GoldStorageData.GoldStorageList[STARTING_BUILDING_LVL].Capacity)
      });
      ship.Mechs.Add(CreateStartingMech());
      return ship;
    }

    private MechState CreateStartingMech ()
    {
      MechState mech = new MechState
      {
        Oid = NextOid(),
        Name = STARTING_MECH_NAME,
        Slot = 0
      };
      foreach (KeyValuePair<MechPartsEquipSlot, MechPartTemplate> part in StartingParts())
      {
        mech.Parts[part.Key] = CreatePart(part.Value);
      }
      return mech;
    }

    /// <summary>
    /// The first common pilot, torso and legs of the static data and its first two common arms.
    /// </summary>
    private Dictionary<MechPartsEquipSlot, MechPartTemplate> StartingParts ()
    {
      List<MechPartTemplate> commonParts = staticData.MechPartsData.ItemList.Values
        .Where(part => part.Rarity == Rarity.COMMON)
        .OrderBy(part => part.ItemId)
        .ToList();
      List<MechPartTemplate> arms = commonParts.Where(part => part is ArmMechPartTemplate).ToList();
      return new Dictionary<MechPartsEquipSlot, MechPartTemplate>
      {
        [MechPartsEquipSlot.PILOT] = commonParts.First(part => part is PilotTemplate),
        [MechPartsEquipSlot.TORSO] = commonParts.First(part => part is TorsoMechPartTemplate),
        [MechPartsEquipSlot.LEFT_ARM] = arms[0],
        [MechPartsEquipSlot.RIGHT_ARM] = arms[arms.Count > 1 ? 1 : 0],
        [MechPartsEquipSlot.LEGS] = commonParts.First(part => part is LegsMechPartTemplate)
      };
    }

    /// <summary>
    /// A new part with the skills of its kind drawn from the static data: a pilot's three active
    /// skills (not those of the consumable items), another part's passive skill.
    /// </summary>
    internal MechPartState CreatePart (MechPartTemplate template)
    {
      MechPartState part = new MechPartState
      {
        Oid = NextOid(),
        ItemId = template.ItemId,
        ColorRgb = startingColorRgb,
        MaxLvl = template.MaxLevel
      };
      if (template is PilotTemplate)
      {
        List<int> skills = staticData.ActiveSkillData.SkillList.Keys
          .Except(staticData.ItemsData.ItemList.Values.OfType<ConsumableItemTemplate>().Select(item => item.SkillId)).ToList();
        int[] drawn = new int[PILOT_SKILLS];
        for (int i = 0; i < drawn.Length; i++)
        {
          drawn[i] = skills[Random.Next(skills.Count)];
          skills.Remove(drawn[i]);
        }
        part.ActiveSkillId0 = drawn[0];
        part.ActiveSkillId1 = drawn[1];
        part.ActiveSkillId2 = drawn[2];
      }
      else
      {
        List<int> skills = staticData.PassiveSkillData.SkillList.Keys.ToList();
        part.PassiveSkillId = skills[Random.Next(skills.Count)];
      }
      return part;
    }
  }
}
