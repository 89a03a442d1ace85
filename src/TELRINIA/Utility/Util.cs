/*
 * Helpers shared by several screens: an MD5 hex digest for request checksums, the two ways of
 * asking the SFS server for a seat, avatar loading from a URL or a bundled sprite, and a
 * zone-to-display-name table.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using Scripts.Network;
using Sfs2X.Entities.Data;
using Syrevia;
using UnityEngine.UI;

namespace TELRINIA.Utility
{
    public static class Util
    {
        public static string CalculateMD5Hash(string input)
        {
            // A null input is hashed as an empty string. The 16-byte digest becomes 32 lowercase
            // hex characters.
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty));
            return Convert.ToHexStringLower(hash);
        }

        /// <summary>
        /// Asks the server to seat the player in a room (USER_JOIN_ROOM, as the lobby sends it).
        /// </summary>
        public static void JoinRoom(int roomId, string password, double cash = 0)
        {
            ISFSObject data = JoinRequestData(roomId);
            data.PutUtfString("password", password ?? string.Empty);
            // Cash goes into "roomcash" only when it is positive, so 0 or a negative amount sends
            // no stake.
            if (cash > 0)
            {
                data.PutDouble("roomcash", cash);
            }
            SendJoin(data);
        }

        /// <summary>
        /// Asks for any free seat of the group at that stake.
        /// </summary>
        public static void PlayNow(string group, double cash)
        {
            // No particular room is named here; the group, the stake and the random flag go
            // instead.
            ISFSObject data = JoinRequestData(-1);
            data.PutUtfString("groupid", group);
            data.PutDouble("roomcash", cash);
            data.PutBool("isplayrandom", true);
            SendJoin(data);
        }

        private static ISFSObject JoinRequestData(int roomId)
        {
            ISFSObject data = SFSObject.NewInstance();
            // Without an initialized connection the zone is sent empty, though SendJoin then drops
            // the request anyway.
            data.PutUtfString("zonename", ConnectionManager.IsInitialized ? ConnectionManager.Connection.CurrentZone : string.Empty);
            data.PutInt("roomid", roomId);
            data.PutUtfString("userID", StaticData.user.userId);
            data.PutUtfString("currencyCode", StaticData.CURRENCY_CODE);
            return data;
        }

        private static void SendJoin(ISFSObject data)
        {
            // Without a connection the request is dropped with no error or callback, so the caller
            // gets no reply.
            if (ConnectionManager.IsInitialized)
            {
                ConnectionManager.SendRequest("USER_JOIN_ROOM", data);
            }
        }

        /// <summary>
        /// An http avatar is downloaded; any other value names a sprite under Resources "Sprites/avatar".
        /// </summary>
        public static IEnumerator LoadAvatar(Image img, string avatar)
        {
            string path = avatar ?? string.Empty;
            // The prefix test ignores case, so "https" and "HTTP" count too. A null avatar becomes
            // just the folder path.
            if (!path.ToLower().StartsWith("http"))
            {
                path = "Sprites/avatar/" + path;
            }
            // The enumerator from Commons.LoadImage is returned as is, so the caller must start it
            // as a coroutine, as BasePlayer does.
            return Commons.LoadImage(img, path);
        }

        public static string GetGameName(string zone)
        {
            switch (zone)
            {
                case "KIWI_TaLa":
                    return "Tá Lả";
                case "KIWI_SamLoc":
                    return "Sâm Lốc";
                case "KIWI_TLMN":
                    return "Tiến Lên Miền Nam";
                case "KIWI_MauBinh":
                    return "Mậu Binh";
                case "KIWI_Lieng":
                    return "Liêng";
                case "KIWI_XiTo":
                    return "Xì Tố";
                case "KIWI_XocDia":
                    return "Xóc Đĩa";
                // Zones not in the table come back unchanged, so the raw zone id is shown.
                default:
                    return zone;
            }
        }
    }
}
