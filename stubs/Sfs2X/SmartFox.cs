// Stand-in for the SmartFoxServer 2X client (SmartFox, events, ConfigData); it talks to an in-process game-server stand-in.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Managers;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        readonly SFSRoomManager rooms = new SFSRoomManager();
        ISfsHost host;
        string loginZone;

        /// <summary>
        /// This stub ignores the flag: events always wait in the queue for ProcessEvents, whereas
        /// SmartFox with ThreadSafeMode false dispatches them at once on its own thread.
        /// </summary>
        public bool ThreadSafeMode { get; set; }
        public bool IsConnected { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public string CurrentZone { get; private set; }
        public IRoomManager RoomManager { get { return rooms; } }

        public void Connect(ConfigData cfg)
        {
            ISfsHost h = SfsHosts.Find(cfg.Host, cfg.Port);
            if (h == null)
            {
                Receive(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false }, { "errorMessage", "Connection refused: no game server at " + cfg.Host + ":" + cfg.Port } });
                return;
            }
            host = h;
            IsConnected = true;
            loginZone = cfg.Zone;
            h.Attach(this);
            Receive(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } });
        }

        // Closes the connection quietly: no event, and events not yet processed are dropped.
        public void Disconnect()
        {
            // SmartFox reports a client-requested disconnect through CONNECTION_LOST with reason
            // "manual"; this stub dispatches nothing for it.
            ISfsHost h = host;
            Drop();
            if (h != null) h.Detach(this);
            lock (queue) queue.Clear();
        }

        public void Send(IRequest request)
        {
            ISfsHost h = host;
            if (h == null || !IsConnected) return;
            LoginRequest login = request as LoginRequest;
            if (login != null && !string.IsNullOrEmpty(login.ZoneName)) loginZone = login.ZoneName;
            h.Handle(this, (BaseRequest)request);
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                List<EventListenerDelegate> l;
                if (!listeners.TryGetValue(eventType, out l)) listeners[eventType] = l = new List<EventListenerDelegate>();
                l.Add(listener);
            }
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                List<EventListenerDelegate> l;
                if (listeners.TryGetValue(eventType, out l)) l.Remove(listener);
            }
        }

        public void RemoveAllEventListeners()
        {
            lock (listeners) listeners.Clear();
        }

        // Dispatches the events queued before this call, on the caller's thread; replies to requests sent
        // from a handler wait for the next call.
        public void ProcessEvents()
        {
            int n;
            lock (queue) n = queue.Count;
            for (int i = 0; i < n; i++)
            {
                BaseEvent evt;
                lock (queue)
                {
                    if (queue.Count == 0) return;
                    evt = queue.Dequeue();
                }
                EventListenerDelegate[] ls;
                lock (listeners)
                {
                    List<EventListenerDelegate> l;
                    ls = listeners.TryGetValue(evt.Type, out l) ? l.ToArray() : new EventListenerDelegate[0];
                }
                foreach (EventListenerDelegate d in ls) d(evt);
            }
        }

        // Called by the server stand-in: applies what the event changes on the client, then queues it.
        internal void Receive(string type, Dictionary<string, object> args)
        {
            object v;
            args.TryGetValue(type == SFSEvent.LOGIN ? "user" : "room", out v);
            if (type == SFSEvent.LOGIN)
            {
                MySelf = v as User;
                CurrentZone = loginZone;
            }
            else if (type == SFSEvent.ROOM_JOIN && v is Room)
            {
                LastJoinedRoom = (Room)v;
                rooms.Put((Room)v);
            }
            else if (type == SFSEvent.ROOM_ADD && v is Room) rooms.Put((Room)v);
            else if ((type == SFSEvent.ROOM_VARIABLES_UPDATE || type == SFSEvent.ROOM_REMOVE) && v is Room)
            {
                // These name a room by id: the client's own room object is updated and handed on.
                args["room"] = v = rooms.Known((Room)v);
                if (type == SFSEvent.ROOM_REMOVE) rooms.Remove((Room)v);
                else rooms.Put((Room)v);
            }
            else if (type == SFSEvent.ROOM_GROUP_SUBSCRIBE) foreach (Room r in (List<Room>)args["newRooms"]) rooms.Put(r);
            else if (type == SFSEvent.ROOM_GROUP_UNSUBSCRIBE) rooms.RemoveGroup((string)args["groupId"]);
            else if (type == SFSEvent.CONNECTION_LOST) Drop();
            lock (queue) queue.Enqueue(new SFSEvent(type, args));
        }

        internal void Drop()
        {
            host = null;
            IsConnected = false;
        }
    }

    // The in-process registry of game-server stand-ins, by "host:port".
    internal interface ISfsHost
    {
        void Attach(SmartFox client);
        void Detach(SmartFox client);
        void Handle(SmartFox client, BaseRequest request);
    }

    internal static class SfsHosts
    {
        static readonly Dictionary<string, ISfsHost> hosts = new Dictionary<string, ISfsHost>();

        internal static void Register(string host, int port, ISfsHost h) { lock (hosts) hosts[host + ":" + port] = h; }
        internal static void Unregister(string host, int port, ISfsHost h)
        {
            lock (hosts)
            {
                ISfsHost cur;
                if (hosts.TryGetValue(host + ":" + port, out cur) && cur == h) hosts.Remove(host + ":" + port);
            }
        }
        internal static ISfsHost Find(string host, int port)
        {
            ISfsHost h;
            lock (hosts) return hosts.TryGetValue(host + ":" + port, out h) ? h : null;
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; private set; }
        public Dictionary<string, object> Params { get; private set; }
    }

    public class SFSEvent : BaseEvent
    {
        /// <summary>
        /// These type strings are the field names in capitals, while the public client uses
        /// different values such as "connection", so only comparisons made through these fields
        /// agree with it.
        /// </summary>
        public static readonly string CONNECTION = "CONNECTION";
        public static readonly string CONNECTION_LOST = "CONNECTION_LOST";
        public static readonly string LOGIN = "LOGIN";
        public static readonly string LOGIN_ERROR = "LOGIN_ERROR";
        public static readonly string EXTENSION_RESPONSE = "EXTENSION_RESPONSE";
        public static readonly string INVITATION = "INVITATION";
        public static readonly string ROOM_JOIN = "ROOM_JOIN";
        public static readonly string ROOM_ADD = "ROOM_ADD";
        public static readonly string ROOM_REMOVE = "ROOM_REMOVE";
        public static readonly string ROOM_VARIABLES_UPDATE = "ROOM_VARIABLES_UPDATE";
        public static readonly string ROOM_GROUP_SUBSCRIBE = "ROOM_GROUP_SUBSCRIBE";
        public static readonly string ROOM_GROUP_UNSUBSCRIBE = "ROOM_GROUP_UNSUBSCRIBE";

        public SFSEvent(string type, Dictionary<string, object> args) : base(type, args) { }
    }
}

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Zone { get; set; }
    }
}
