/*
 * Describes the opponent chosen for a battle behind one abstract type, so battle code reads the
 * same fields whether the opponent is an NPC or another player. The NPC variant wraps a single
 * mech and returns fixed values. The player variant reads everything from a MatchInfoPacket plus
 * the mechs supplied with it, and computes mech performance and the shuffle cost itself.
 */
using Mech.Config;
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Network.Packets;

namespace Mech.Battle.Pvp.Matching
{
    public abstract class MatchedOpponentInfo
    {
        public MechInBattle[] Mechs;

        public abstract string OpponentName { get; }
        public abstract int RankingPoints { get; }
        public abstract int Ranking { get; }
        public abstract int MaxFocus { get; }
        public abstract RewardInfo[] Rewards { get; }
        public abstract int MechPerformance { get; }
        public abstract int FindNextOpponentCost { get; }

        /// <summary>
        /// The base returns a new FacebookUserInfo built from id 0 on every read; the player
        /// variant overrides it.
        /// </summary>
        public virtual FacebookUserInfo FacebookUserInfo
        {
            get
            {
                return new FacebookUserInfo(0);
            }
        }
    }

    public class MatchedOpponentNpcInfo : MatchedOpponentInfo
    {
        public MatchedOpponentNpcInfo(Model.MechParts.Mech mech)
        {
            // Holds one mech, so slot 0 is the only valid opponent slot.
            Mechs = new[] {new MechInBattle(mech)};
        }

        public override string OpponentName
        {
            get { return "Some awsom Npc :)"; }
        }

        public override int RankingPoints
        {
            get { return -1; }
        }

        public override int Ranking
        {
            get { return -1; }
        }

        /// <summary>
        /// Returns a new empty array on each read, never null.
        /// </summary>
        public override RewardInfo[] Rewards
        {
            get { return new RewardInfo[0]; }
        }

        public override int MechPerformance
        {
            get { return -1; }
        }

        public override int FindNextOpponentCost
        {
            get { return -1; }
        }

        public override int MaxFocus
        {
            get { return 2000; }
        }
    }

    public class MatchedOpponentPlayerInfo : MatchedOpponentInfo
    {
        private readonly MatchInfoPacket matchedInfoPacket;
        private readonly FacebookUserInfo fbUserInfo;

        public MatchedOpponentPlayerInfo(MatchInfoPacket matchInfoPacket, Mech.Model.MechParts.Mech[] mechs)
        {
            matchedInfoPacket = matchInfoPacket;
            fbUserInfo = new FacebookUserInfo(matchedInfoPacket.facebookUserId);
            // Has the same length as the input, with null input entries left null, so slot indexes
            // match the mechs array but callers must check for null.
            Mechs = new MechInBattle[mechs.Length];
            for (var index = 0; index < mechs.Length; index++)
            {
                Model.MechParts.Mech mech = mechs[index];
                if (mech != null)
                {
                    Mechs[index] = new MechInBattle(mech);
                }
            }
        }

        public override string OpponentName
        {
            get { return matchedInfoPacket.opponentName; }
        }

        public override int RankingPoints
        {
            get { return matchedInfoPacket.rankingPoints; }
        }

        public override int Ranking
        {
            get { return matchedInfoPacket.ranking; }
        }

        public override RewardInfo[] Rewards
        {
            get { return matchedInfoPacket.rewards; }
        }

        public override int MaxFocus
        {
            get { return matchedInfoPacket.maxFocus; }
        }

        public override FacebookUserInfo FacebookUserInfo
        {
            get { return fbUserInfo; }
        }

        public override int MechPerformance
        {
            get
            {
                // Sums as float and truncates once at the end: 10.6 + 20.7 = 31.3 gives 31. Null
                // slots add nothing, and all null gives 0.
                var mechPerformance = 0f;
                foreach (var mechInBattle in Mechs)
                {
                    if (mechInBattle != null)
                    {
                        mechPerformance += mechInBattle.mech.MechPerformance;
                    }
                }
                return (int) mechPerformance;
            }
        }

        public override int FindNextOpponentCost
        {
            // Grows linearly with the packet's count: a findAnotherMatchCount of 3 at a configured
            // cost of 50 gives 150, and a count of 0 gives 0.
            get { return matchedInfoPacket.findAnotherMatchCount*GameContainer.ClientConfig.Get<int>(ClientConfigKey.MATCHING_SHUFFLE_COST); }
        }
    }
}
