// Stand-in for the game server: the mailbox requests. Read marks mails read; remove takes mails out
// of the mailbox and credits what is attached to them (credits into the active ship's gold
// storages, fuel into its tank, tokens and diamonds to the player), then sends the updates.
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Model.Mailbox;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  internal class MailHandler
  {
    private readonly StatePackets statePackets;
    private readonly ShipRules rules;

    internal MailHandler (StatePackets statePackets, StaticData staticData)
    {
      this.statePackets = statePackets;
      rules = new ShipRules(staticData);
    }

    /// <summary>
    /// No reply; ids the account does not hold are ignored.
    /// </summary>
    internal void ReadMails (Account account, CM_MAIL_READ request)
    {
      foreach (MailState mail in account.Mails.Where(mail => request.mailOids.Contains(mail.Oid)))
      {
        mail.Unread = false;
      }
    }

    /// <summary>
    /// Each mail of the account is removed and its attachments credited, unless its credits do not
    /// fit in the active ship's free storage space: that mail stays and the result is ERROR.
    /// SM_MAIL_REMOVE lists the removed mails only, after the updates of what they credited.
    /// </summary>
    internal void RemoveMails (ClientSession session, CM_MAIL_REMOVE request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.activeShipOid);
      List<long> removed = new List<long>();
      bool goldChanged = false;
      bool fuelChanged = false;
      MailRemoveResult result = ship == null ? MailRemoveResult.ERROR : MailRemoveResult.SUCCESS;
      foreach (MailState mail in account.Mails.Where(mail => request.mailOids.Contains(mail.Oid)).ToList())
      {
        if (ship == null || mail.Credits > FreeGoldSpace(ship, now))
        {
          result = MailRemoveResult.ERROR;
          continue;
        }
        if (mail.Credits > 0)
        {
          rules.StoreGold(ship, mail.Credits, now);
          goldChanged = true;
        }
        if (mail.Fuel > 0)
        {
          AddFuel(ship, mail.Fuel, now);
          fuelChanged = true;
        }
        account.SmallTokens += mail.SmallTokens;
        account.LargeTokens += mail.LargeTokens;
        account.RareTokens += mail.RareTokens;
        account.UltraTokens += mail.UltraTokens;
        account.Diamonds += mail.Diamonds;
        account.Mails.Remove(mail);
        removed.Add(mail.Oid);
      }

      if (goldChanged)
      {
        foreach (GoldStorageState storage in ship.Storages)
        {
          session.Send(new GoldStorageUpdatePacket { goldStorageOid = storage.Oid, lvl = storage.Lvl, gold = storage.Gold, buildEndTime = storage.BuildEndTime });
        }
      }
      if (fuelChanged)
      {
        session.Send(statePackets.ShipUpdate(ship));
      }
      if (removed.Count > 0)
      {
        session.Send(statePackets.PlayerInfo(account));
      }
      session.Send(new SM_MAIL_REMOVE { mailOids = removed.ToArray(), result = result });
    }

    private int FreeGoldSpace (ShipState ship, long now)
    {
      return ship.Storages.Sum(storage => Math.Max(0, rules.Capacity(storage, now) - storage.Gold));
    }

    /// <summary>
    /// The tank's level now (regenerated since the last calculation) plus the fuel, up to the
    /// generator's capacity, as the client counts it.
    /// </summary>
    private void AddFuel (ShipState ship, int fuel, long now)
    {
      int lvl = ShipRules.LevelInForce(ship.FuelGeneratorLvl, ship.FuelGeneratorBuildEnd, now);
      FuelGeneratorTemplate generator = (FuelGeneratorTemplate)rules.Template(BuildingType.FUEL_GENERATOR, lvl);
      double regenerated = ship.Fuel + (now - ship.FuelTime) * generator.FuelRegenPerMin / 60000.0 * ship.FuelRegenMod;
      ship.Fuel = Math.Min(regenerated + fuel, generator.MaxFuel);
      ship.FuelTime = now;
    }
  }
}
