/*
 * Wraps a Facebook account id: a positive id counts as connected, and any nonzero id yields a
 * Graph API picture URL whose width and height are both the given size.
 */
using System;

namespace Mech.Facebook {
    public class FacebookUserInfo
    {
        public FacebookUserInfo(long fbUserId) {
            this.FacebookAccountId = fbUserId;
        }

        public long FacebookAccountId { get; private set; }

		public bool IsConnectedToFacebook {
			get {
				return FacebookAccountId > 0;
			}
		}

		public string FacebookAvatar(int size) {
			if(FacebookAccountId == 0) {
				return null;
			}
		
			return String.Format("https://graph.facebook.com/{0}/picture?width={1}&height={1}", FacebookAccountId, size);
		}
    }
}
