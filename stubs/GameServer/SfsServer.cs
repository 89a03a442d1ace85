// Stand-in for the game's SmartFox server (not rebuilt): answers the client's requests from the data folder's sfs/*.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

namespace GameServer
{
    public class SfsServer : ISfsHost
    {
        public static Action<string> Log = Console.WriteLine;
        public List<(string Cmd, ISFSObject Params)> Requests = new List<(string Cmd, ISFSObject Params)>();

        readonly string folder, host;
        readonly int port;
        readonly List<SmartFox> clients = new List<SmartFox>();
        int lastRoomId;

        public SfsServer(string dataFolder, string host, int port)
        {
            folder = dataFolder;
            this.host = host;
            this.port = port;
            SfsHosts.Register(host, port, this);
        }

        void ISfsHost.Attach(SmartFox client) { lock (clients) clients.Add(client); }

        void ISfsHost.Detach(SmartFox client) { lock (clients) clients.Remove(client); }

        void ISfsHost.Handle(SmartFox client, BaseRequest request)
        {
            ISFSObject content = request.Content;
            lock (Requests) Requests.Add((request.Name, content));
            Log("SFS> " + request.Name + " " + content.ToJson());
            // Only login, join, group subscribe or unsubscribe and extension requests get an
            // answer; any other request is just recorded and logged, where SmartFoxServer would
            // act on it and send the matching event.
            if (request is LoginRequest) Login(client, (LoginRequest)request);
            else if (request is JoinRoomRequest)
            {
                object id = ((JoinRoomRequest)request).Id;
                // Joining always succeeds: an int id gives a room named after that number, and any
                // other id gives a new room with the next counter id, so one name joined twice
                // gets two different ids, whereas SmartFoxServer joins the existing room or sends
                // ROOM_JOIN_ERROR.
                SFSRoom room = id is int ? new SFSRoom((int)id, id.ToString()) : new SFSRoom(Interlocked.Increment(ref lastRoomId), Convert.ToString(id));
                client.Receive(SFSEvent.ROOM_JOIN, new Dictionary<string, object> { { "room", room } });
            }
            else if (request is SubscribeRoomGroupRequest) Subscribe(client, ((SubscribeRoomGroupRequest)request).GroupId);
            else if (request is UnsubscribeRoomGroupRequest)
                client.Receive(SFSEvent.ROOM_GROUP_UNSUBSCRIBE, new Dictionary<string, object> { { "groupId", ((UnsubscribeRoomGroupRequest)request).GroupId } });
            else if (request is ExtensionRequest)
            {
                string cmd = ((ExtensionRequest)request).Cmd;
                object replies = Read(cmd);
                IEnumerable list = replies is SFSArray ? ((SFSArray)replies).Items : replies != null ? new[] { replies } : new object[0];
                foreach (SFSObject r in list)
                {
                    string replyCmd = r.ContainsKey("cmd") ? r.GetUtfString("cmd") : cmd;
                    Reply(client, replyCmd, r.GetSFSObject("params") ?? new SFSObject());
                }
            }
        }

        // LOGIN.json: {"params": {...}} (the LOGIN data; optional "user": {"name", "variables": {...}}) or {"error": {"errorCode", "errorMessage"}}.
        void Login(SmartFox client, LoginRequest login)
        {
            // Nothing in the request but its user name is looked at; the outcome comes from
            // LOGIN.json alone, and without that file the login succeeds with empty data, while
            // SmartFoxServer rejects an unknown zone.
            SFSObject file = Read("LOGIN") as SFSObject ?? new SFSObject();
            ISFSObject err = file.GetSFSObject("error");
            if (err != null)
            {
                client.Receive(SFSEvent.LOGIN_ERROR, new Dictionary<string, object> { { "errorCode", err.GetInt("errorCode") }, { "errorMessage", err.GetUtfString("errorMessage") ?? string.Empty } });
                return;
            }
            SFSObject u = file.GetSFSObject("user") as SFSObject ?? new SFSObject();
            client.Receive(SFSEvent.LOGIN, new Dictionary<string, object> { { "user", MakeUser(u, login.UserName) }, { "data", file.GetSFSObject("params") ?? new SFSObject() } });
        }

        // rooms.json: the live rooms, a list of room JSON (see MakeRoom); a subscription hands the client those of its group.
        void Subscribe(SmartFox client, string groupId)
        {
            List<Room> rooms = new List<Room>();
            SFSArray all = Read("rooms") as SFSArray;
            if (all != null) foreach (SFSObject r in all.Items) if (r.GetUtfString("groupId") == groupId) rooms.Add(MakeRoom(r));
            client.Receive(SFSEvent.ROOM_GROUP_SUBSCRIBE, new Dictionary<string, object> { { "groupId", groupId }, { "newRooms", rooms } });
        }

        // EXTENSION_RESPONSE {"cmd": cmd, "params": json} to every connected client.
        public void Push(string cmd, string json)
        {
            foreach (SmartFox c in Clients()) Reply(c, cmd, SFSObject.FromJson(json));
        }

        // Any event; the JSON object gives its params: "room" → Room, "user" → User, "invitation" {"params"} → Invitation,
        // "changedVars" → ArrayList, objects → SFSObject. CONNECTION_LOST also closes the connections.
        public void PushEvent(string name, string json)
        {
            foreach (SmartFox c in Clients())
            {
                SFSObject o = SFSObject.FromJson(string.IsNullOrEmpty(json) ? "{}" : json);
                Dictionary<string, object> args = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> kv in o.Entries)
                {
                    SFSObject v = kv.Value as SFSObject;
                    if (kv.Key == "room" && v != null) args["room"] = MakeRoom(v);
                    else if (kv.Key == "user" && v != null) args["user"] = MakeUser(v, null);
                    else if (kv.Key == "invitation" && v != null) args["invitation"] = new SFSInvitation(v.GetSFSObject("params") ?? new SFSObject());
                    else if (kv.Key == "changedVars") args["changedVars"] = new ArrayList(o.GetUtfStringArray("changedVars"));
                    else args[kv.Key] = kv.Value;
                }
                if (name == SFSEvent.ROOM_VARIABLES_UPDATE && !args.ContainsKey("changedVars"))
                {
                    ISFSObject vars = o.GetSFSObject("room") != null ? o.GetSFSObject("room").GetSFSObject("variables") : null;
                    args["changedVars"] = new ArrayList(vars != null ? vars.GetKeys() : new string[0]);
                }
                if (name == SFSEvent.CONNECTION_LOST)
                {
                    if (!args.ContainsKey("reason")) args["reason"] = "unknown";
                    lock (clients) clients.Remove(c);
                }
                c.Receive(name, args);
            }
        }

        public void Stop()
        {
            SfsHosts.Unregister(host, port, this);
            foreach (SmartFox c in Clients()) c.Drop();
            lock (clients) clients.Clear();
        }

        List<SmartFox> Clients()
        {
            lock (clients) return new List<SmartFox>(clients);
        }

        static void Reply(SmartFox client, string cmd, ISFSObject prms)
        {
            client.Receive(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", cmd }, { "params", prms } });
        }

        // sfs/<name>.json as an SFSObject, or an SFSArray when the file holds a list; null when there is no file.
        object Read(string name)
        {
            string path = Path.Combine(folder, "sfs", name + ".json");
            if (!File.Exists(path)) return null;
            return SFSObject.FromJson("{\"r\":" + File.ReadAllText(path) + "\n}").Get("r");
        }

        static SFSUser MakeUser(SFSObject u, string defaultName)
        {
            SFSUser user = new SFSUser(u.ContainsKey("name") ? u.GetUtfString("name") : defaultName);
            SFSObject vars = u.GetSFSObject("variables") as SFSObject;
            if (vars != null) foreach (KeyValuePair<string, object> kv in vars.Entries) user.SetVariable(new SFSUserVariable(kv.Key, kv.Value));
            return user;
        }

        // Room JSON: id, name, groupId, isGame, isPasswordProtected, maxUsers, capacity (default maxUsers), variables {...}.
        static SFSRoom MakeRoom(SFSObject r)
        {
            SFSRoom room = new SFSRoom(r.GetInt("id"), r.GetUtfString("name"), r.GetUtfString("groupId") ?? "default");
            room.IsGame = r.GetBool("isGame");
            room.IsPasswordProtected = r.GetBool("isPasswordProtected");
            room.MaxUsers = r.GetInt("maxUsers");
            room.Capacity = r.ContainsKey("capacity") ? r.GetInt("capacity") : room.MaxUsers;
            SFSObject vars = r.GetSFSObject("variables") as SFSObject;
            if (vars != null) foreach (KeyValuePair<string, object> kv in vars.Entries) room.SetVariable(new SFSRoomVariable(kv.Key, kv.Value));
            return room;
        }
    }
}
