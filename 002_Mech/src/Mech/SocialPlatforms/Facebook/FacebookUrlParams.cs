/*
 * Parses the query string of the URI the game was opened with into a key/value map. It exposes the
 * app request ids and the feed id and type that PostFeed writes into its story links. Values are
 * unescaped once at construction; the getters only read the map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Mech.SocialPlatforms.Facebook {
	public class FacebookUrlParams {
		public const string PARAM_REQUEST_IDS = "request_ids";
		public const string PARAM_FEED_ID = "feed_id";
		public const string PARAM_FEED_TYPE = "feed_type";
		
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		/// <summary>
		/// Uri.Query keeps the leading '?', so only the text after it is split. A pair without '='
		/// maps to an empty string and a repeated key keeps its last value:
		/// ?request_ids=12%2C34&amp;feed_id=a gives request_ids = 12,34 and feed_id = a.
		/// </summary>
		public FacebookUrlParams(string uri) {
			var uriObject = new Uri(uri);
			string queryString = uriObject.Query;
			
			if(queryString.Contains("?")) {
				queryString = queryString.Split(new char[]{'?'})[1];
			}
			var sb = new StringBuilder();
			sb.Append("Facebook Canvas Parameters:");
			var paramsPairs = queryString.Split(new char[]{'&'});
			foreach(var pair in paramsPairs) {
			  var parameter = pair.Split(new char[]{'='});
			  var key = parameter[0];
			  var value = parameter.Length == 1 ? string.Empty : WWW.UnEscapeURL(parameter[1]);
			  sb.Append(string.Format("n{0} = {1}", key, value));
			  parameters[key] = value;
			}
			Debug.Log(sb.ToString());
		}
		
		/// <summary>
		/// A new list on each read: 12,34 gives [12, 34], a missing parameter gives an empty list,
		/// and a non-numeric entry makes long.Parse throw.
		/// </summary>
		public List<long> RequestIds {
			get {
				var ids = new List<long>();
				string idsString = GetValue(PARAM_REQUEST_IDS);
				if(!string.IsNullOrEmpty(idsString)) {
					foreach(string id in idsString.Split(',')) {
						ids.Add(long.Parse(id));
					}
				}
				return ids;
			}
		}
		
		public string FeedId {
			get {
				return GetValue(PARAM_FEED_ID);
			}
		}
		
		public string FeedTyp {
			get {
				return GetValue(PARAM_FEED_TYPE);
			}
		}
		
		
		/// <summary>
		/// When the key is absent TryGetValue overwrites the initial empty string with null, so
		/// missing parameters come back as null.
		/// </summary>
		private string GetValue(string key) {
			string output = string.Empty;
			parameters.TryGetValue(key, out output);
			return output;
		}
	}
}
