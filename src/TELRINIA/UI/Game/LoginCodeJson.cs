/*
 * Holds a user id, zone name and client info as public fields, with an empty constructor.
 */
using TELRINIA.Entities;
using UnityEngine;

namespace TELRINIA.UI.Game
{
    public class LoginCodeJson
    {
        public string userId;
        public string zoneName;
        public ClientInfo clientInfo;
        public LoginCodeJson()
        {

        }
        
    }
}
