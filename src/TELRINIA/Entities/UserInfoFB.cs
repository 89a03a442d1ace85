/*
 * Serializable request bodies for the Facebook login and the device login. Both carry the partner,
 * the client build info, the ski value and a time stamp.
 */
using System;

namespace TELRINIA.Entities
{
    /// <summary>
    /// Body of user/login-by-facebook.
    /// </summary>
    [Serializable]
    public class UserInfoFB
    {
        public string fbSocialId;
        public string fbAccessToken;
        public string fbDisplayName;
        public string fbAvatar;
        public string partnerId;
        public ClientInfo clientInfo;
        public string ski;
        public long time;
    }

    /// <summary>
    /// Body of user/login-by-device.
    /// </summary>
    [Serializable]
    public class JsonLoginNow
    {
        public string deviceId;
        public string displayName;
        public string phoneNumber;
        public string partnerId;
        public ClientInfo clientInfo;
        public string ski;
        /// <summary>
        /// login.cs fills this with DateTime.Now.Ticks, in 100-nanosecond units, and hashes it into
        /// the request checksum.
        /// </summary>
        public long time;
    }
}
