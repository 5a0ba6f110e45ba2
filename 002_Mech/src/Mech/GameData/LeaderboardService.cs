/*
 * Fetches leaderboard rankings from the server and caches each answer for five minutes, per pair
 * of filter and planet id. Only one request can be in flight. activeRequestResponseHandler holds
 * it until SM_RANKING arrives, and that handler is also the cache entry, so the response fills the
 * cache and calls the caller's callback. A repeat request within the expiry time is answered from
 * the cache without sending a packet.
 */
using System;
using System.Collections.Generic;
using Mech.Model.Galaxy;
using Mech.Network.Packets;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Mech.GameData
{
    public class LeaderboardService
    {
        private const int EXPIRE_RANK_REQUEST_TIME_MINUTES = 5;

        public const int GALAXY_PLANET_ID = -1;
        
        [Inject]
        private Connection connection;

        /// <summary>
        /// Non-null while a request is in flight; LoadLeaderboardInfo refuses new requests until
        /// OnReceivedRankingInfo clears it.
        /// </summary>
        private LeaderboardService.RequestResponseHandler activeRequestResponseHandler;

        /// <summary>
        /// Stores one handler per request; the entry is added when the request is sent and filled
        /// when the response arrives.
        /// </summary>
        private readonly Dictionary<RankingRequest, RequestResponseHandler> cachedRankingRequests = new Dictionary<RankingRequest, RequestResponseHandler>();
       
        /// <summary>
        /// Holds a caller's callback together with the last response and the time it arrived, for
        /// cache checks.
        /// </summary>
        private class RequestResponseHandler
        {
            internal readonly Action<RankingInfo, RankingInfo[]> OnReceivedRankingInfo;
            internal DateTime ReceivedRankingRequest;
            internal RankingInfo CachedYourRanking;
            internal RankingInfo[] CachedRankInfo;

            public RequestResponseHandler(Action<RankingInfo, RankingInfo[]> onReceivedRankingInfo)
            {
                OnReceivedRankingInfo = onReceivedRankingInfo;
            }

            public bool IsExpired
            {
                get
                {
                    // A response received 4 minutes ago is still valid; one received 5 or more
                    // minutes ago is expired.
                    return true && ((DateTime.Now - ReceivedRankingRequest).TotalMinutes >= EXPIRE_RANK_REQUEST_TIME_MINUTES);
                }
            }
        }

        /// <summary>
        /// Cache key; equality and hash use both the filter and the planet id.
        /// </summary>
        private struct RankingRequest
        {
            private readonly RankingFilter rankingFilter;

            private readonly int planetId;

            public RankingRequest(RankingFilter rankingFilter, int planetId)
            {
                this.rankingFilter = rankingFilter;
                this.planetId = planetId;
            }

            public override bool Equals(object obj)
            {
                if (obj is RankingRequest)
                {
                    var otherRankingRequest = (RankingRequest)obj;
                    return otherRankingRequest.rankingFilter == rankingFilter && otherRankingRequest.planetId == planetId;
                }

                return false;
            }

            public override int GetHashCode()
            {
                // For example, a filter with enum value 2 and planetId 7 hashes to 2*31+7 = 69.
                return (int)rankingFilter*31 + planetId;
            }
        }

        public void LoadLeaderboardInfo(RankingFilter rankingFilter, int planetId, Action<RankingInfo, RankingInfo[]> onReceivedRankingInfo)
        {
            Debug.Log("[Leaderboard] Requesting leaderboard from server rankingFilter: " + rankingFilter + " planetId: " + planetId);
            if (activeRequestResponseHandler == null)
            {
                var rankingRequest = new RankingRequest(rankingFilter, planetId);
                // On a cache hit the callback runs synchronously and nothing is sent.
                if (!UseCachedRankInfos(rankingRequest, onReceivedRankingInfo))
                {
                    // The new handler becomes both the active request and the cache entry,
                    // replacing any expired one.
                    activeRequestResponseHandler = cachedRankingRequests[rankingRequest] = new RequestResponseHandler(onReceivedRankingInfo);
                    connection.SendPacket(new CM_REQUEST_RANKING()
                    {
                        filter = rankingFilter,
                        planetId = planetId
                    });
                }
            }
            else
            {
                // Requests made during another request are dropped; their callback is never
                // invoked.
                Debug.LogError("You cannot request leaderboard ranking while another request is going on!");
            }
        }

        public void FriendlyBattle(long playerOid)
        {
            connection.SendPacket(new CM_REQUEST_FRIENDLY_BATTLE
            {
                enemyPlayerOid = playerOid,
                shipOid = GameContainer.Player.SelectedShip.UniqueId
            });
        } 

        #region Caching

        private bool UseCachedRankInfos(RankingRequest rankingRequest, Action<RankingInfo, RankingInfo[]> onReceivedRankingInfo)
        {
            bool useCachedInfo = false;
            if (cachedRankingRequests.ContainsKey(rankingRequest))
            {
                RequestResponseHandler reqRespHandler = cachedRankingRequests[rankingRequest];
                if (reqRespHandler.IsExpired)
                {
                    // An expired entry is removed so the caller sends a fresh request.
                    cachedRankingRequests.Remove(rankingRequest);
                }
                else
                {
                    onReceivedRankingInfo(reqRespHandler.CachedYourRanking, reqRespHandler.CachedRankInfo);
                    useCachedInfo = true;
                }
            }
            return useCachedInfo;
        }

        #endregion Cache

        #region packet listeners
        [PacketListener]
        void OnReceivedRankingInfo(SM_RANKING rankingPacket)
        {
            Debug.Log("REceived your ranking: " + rankingPacket.ranking);
            // The receive time is stamped here, so the five-minute expiry counts from the
            // response, not from the request.
            activeRequestResponseHandler.ReceivedRankingRequest = DateTime.Now;
            activeRequestResponseHandler.CachedRankInfo = rankingPacket.ranking;
            activeRequestResponseHandler.CachedYourRanking = rankingPacket.yourRanking;
            activeRequestResponseHandler.OnReceivedRankingInfo(rankingPacket.yourRanking, rankingPacket.ranking);
            // Cleared last, after the callback, so a request made from inside the callback is
            // refused.
            activeRequestResponseHandler = null;
        }
        #endregion packet listeners
    }
}
