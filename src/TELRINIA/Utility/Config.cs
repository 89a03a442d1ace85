/*
 * Static settings read across the client: the SFS host, port and zone, the HTTP API base URLs, the
 * values that go into login bodies and checksums, the contact fields and the highlight color.
 */
using UnityEngine;

namespace TELRINIA.Utility
{
    /// <summary>
    /// Server addresses and client constants. Every address points at this machine's stand-in servers.
    /// </summary>
    public static class Config
    {
        public static string PLATFORM = "android";

        public static string SFS_DEFAULT_HOST = "127.0.0.1";
        public static int SFS_DEFAULT_TCP_PORT = 9933;
        public static string SFS_INIT_ZONE = "Games";

        public static int HTTP_PORT = 8089;
        /// <summary>
        /// The port is joined into these URLs once, when the class initializes. A later change to
        /// HTTP_PORT leaves them as they were.
        /// </summary>
        public static string MAIN_API_URL = "http://127.0.0.1:" + HTTP_PORT + "/main/";
        public static string BLAZE_API_URL = "http://127.0.0.1:" + HTTP_PORT + "/blaze/";
        public static string SLOT_BUNDLE_URL = "http://127.0.0.1:" + HTTP_PORT + "/bundles/";

        public static string SECRET_KEY = "local";
        public static string PARTNER = "local";
        public static string SKI = "local";

        // Contact data, replaced by cms/get-game-app-config.
        public static string KW_CONTACT_EMAIL = string.Empty;
        public static string KW_CONTACT_PHONE = string.Empty;
        public static string KW_FANPAGE = string.Empty;

        /// <summary>
        /// Channels are floats from 0 to 1, with alpha 1 for fully opaque.
        /// </summary>
        public static Color HIGHLIGHT_COLOR = new Color(1f, 0.85f, 0.2f, 1f);
    }
}
