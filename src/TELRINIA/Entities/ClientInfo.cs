using System;
using TELRINIA.Utility;
using UnityEngine;

namespace TELRINIA.Entities
{
    /// <summary>
    /// Client build description sent with API calls (query "buildInfo" and JSON "clientInfo").
    /// </summary>
    [Serializable]
    public class ClientInfo
    {
        private const string VERSION = "1.0.0";

        public string buildInfo;

        public ClientInfo()
        {
            buildInfo = string.Format("{0}|{1}|{2}", Config.PLATFORM, VERSION, SystemInfo.deviceModel);
        }

        // Used by the request checksums, which format the object as text.
        public override string ToString()
        {
            return buildInfo;
        }
    }
}
