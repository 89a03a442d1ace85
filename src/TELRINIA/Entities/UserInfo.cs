/*
 * Serializable account data from the login APIs: the user id and token, plus where to reach the
 * game server and which room and zone to join. SvcUserResult wraps it together with the server's
 * messages.
 */
using System;
using System.Collections.Generic;

namespace TELRINIA.Entities
{
    /// <summary>
    /// Account data from the login APIs ("data" of SvcUserResult).
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        public string userId;
        public string accessToken;
        public string gameLoginCode;
        public string gameHost;
        public string gamePort;
        public int gameRoomId;
        public string gameZone;
        public int invitagameRoomId;
        public string invitagameZone;
    }

    [Serializable]
    public class SvcUserResult
    {
        /// <summary>
        /// Starts as an empty list, so login.cs can check Count before reading messages[0].
        /// </summary>
        public List<string> messages = new List<string>();
        public UserInfo data;
    }
}
