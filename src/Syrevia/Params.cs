/*
 * Holds the string keys the client reads from and writes into the game server's SFS parameter
 * objects, plus the values the GLOBAL_MESSAGE "type" key can carry. Code elsewhere matches these
 * texts exactly, so changing one breaks the match.
 */
namespace Syrevia
{
    /// <summary>
    /// Keys (and GLOBAL_MESSAGE type values) of the game server's SFS parameters.
    /// </summary>
    public static class Params
    {
        public const string LOGIN_CODE = "loginCode";
        public const string JSON_CONFIG = "jsonConfig";
        public const string JSON_DATA = "jsonData";
        public const string JSON_DATA_EVENT = "jsonDataEvent";
        public const string JSON_DATA_BROAD_CAST_MSG = "jsonDataBroadCastMsg";
        public const string POPUP_EVENT = "popupEvent";
        public const string JACKPOT_EVENT = "jackpotEvent";

        /// <summary>
        /// These three keys name fields of one broadcast entry.
        /// </summary>
        public const string BROADCAST_USER_NAME = "userName";
        public const string BROADCAST_WIN_CASH = "winCash";
        public const string BROADCAST_ROOM_NAME = "roomName";

        // Invitation parameters.
        public const string MSG = "msg";
        public const string ROOMID = "roomid";
        public const string PASSWORD = "password";
        public const string HOST = "host";

        // GLOBAL_MESSAGE: the type key and its values.
        public const string GLOBAL_MESSAGE_TYPE = "type";
        /// <summary>
        /// Each value below is compared with the text the server puts under GLOBAL_MESSAGE_TYPE, so
        /// letter case must match exactly.
        /// </summary>
        public const string GLOBAL_MESSAGE_UPDATE_CASH = "UPDATE_CASH";
        public const string GLOBAL_MESSAGE_NEW_MAIL = "NEW_MAIL";
        public const string GLOBAL_MESSAGE_EVENTS = "EVENTS";
        public const string GLOBAL_MESSAGE_NEW_TASK = "NEW_TASK";
        public const string GLOBAL_MINI_GAME = "miniGame";
        public const string NEW_ITEM_COUNT = "newItemCount";
    }
}
