// Stand-in for the SmartFoxServer 2X client's entities (User, Room, variables, Invitation, room manager).
using System;
using System.Collections.Generic;
using System.Globalization;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    /// <summary>
    /// SmartFox users also carry an Id, IsItMe, PlayerId and more; here only the name and the
    /// variables exist.
    /// </summary>
    public interface User
    {
        string Name { get; }
        UserVariable GetVariable(string varName);
    }

    /// <summary>
    /// SmartFox rooms also report user counts, user lists, IsJoined and more, none of which exist
    /// here.
    /// </summary>
    public interface Room
    {
        int Id { get; }
        string Name { get; }
        string GroupId { get; }
        bool IsGame { get; }
        bool IsPasswordProtected { get; }
        int MaxUsers { get; }
        int Capacity { get; }
        bool ContainsVariable(string name);
        RoomVariable GetVariable(string name);
    }

    public class SFSUser : User
    {
        readonly Dictionary<string, UserVariable> vars = new Dictionary<string, UserVariable>();

        public SFSUser(string name) { Name = name; }
        public string Name { get; private set; }
        public UserVariable GetVariable(string varName) { UserVariable v; return vars.TryGetValue(varName, out v) ? v : null; }
        public void SetVariable(UserVariable v) { vars[v.Name] = v; }
    }

    public class SFSRoom : Room
    {
        readonly Dictionary<string, RoomVariable> vars = new Dictionary<string, RoomVariable>();

        public SFSRoom(int id, string name, string groupId = "default")
        {
            Id = id;
            Name = name;
            GroupId = groupId;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string GroupId { get; set; }
        public bool IsGame { get; set; }
        public bool IsPasswordProtected { get; set; }
        public int MaxUsers { get; set; }
        public int Capacity { get; set; }
        public bool ContainsVariable(string name) { return vars.ContainsKey(name); }
        public RoomVariable GetVariable(string name) { RoomVariable v; return vars.TryGetValue(name, out v) ? v : null; }
        public void SetVariable(RoomVariable v) { vars[v.Name] = v; }
        internal IEnumerable<RoomVariable> Variables { get { return vars.Values; } }
    }
}

namespace Sfs2X.Entities.Variables
{
    /// <summary>
    /// SmartFox variables also give bool, string and SFSObject values, a Type and IsNull; here only
    /// int and double readers exist.
    /// </summary>
    public interface Variable
    {
        string Name { get; }
        object Value { get; }
        int GetIntValue();
        double GetDoubleValue();
    }

    public interface UserVariable : Variable { }

    public interface RoomVariable : Variable { }

    public abstract class BaseVariable : Variable
    {
        protected BaseVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public int GetIntValue() { return Convert.ToInt32(Value, CultureInfo.InvariantCulture); }
        public double GetDoubleValue() { return Convert.ToDouble(Value, CultureInfo.InvariantCulture); }
    }

    public class SFSUserVariable : BaseVariable, UserVariable
    {
        public SFSUserVariable(string name, object val) : base(name, val) { }
    }

    public class SFSRoomVariable : BaseVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val) { }
    }
}

namespace Sfs2X.Entities.Invitation
{
    public interface Invitation
    {
        ISFSObject Params { get; }
    }

    public class SFSInvitation : Invitation
    {
        public SFSInvitation(ISFSObject parameters) { Params = parameters; }
        public ISFSObject Params { get; private set; }
    }
}

namespace Sfs2X.Entities.Managers
{
    public interface IRoomManager
    {
        List<Room> GetRoomListFromGroup(string groupId);
    }

    // The rooms the client knows of (joined, of a subscribed group, or announced by ROOM_ADD / ROOM_VARIABLES_UPDATE).
    internal class SFSRoomManager : IRoomManager
    {
        readonly List<Room> rooms = new List<Room>();

        public List<Room> GetRoomListFromGroup(string groupId)
        {
            lock (rooms) return rooms.FindAll(r => r.GroupId == groupId);
        }

        internal void Put(Room room)
        {
            lock (rooms)
            {
                int i = rooms.FindIndex(r => r.Id == room.Id);
                if (i >= 0) rooms[i] = room;
                else rooms.Add(room);
            }
        }

        internal void Remove(Room room)
        {
            lock (rooms) rooms.RemoveAll(r => r.Id == room.Id);
        }

        internal void RemoveGroup(string groupId)
        {
            lock (rooms) rooms.RemoveAll(r => r.GroupId == groupId);
        }

        // A known room of that id, its variables updated from the given one; else the given room.
        internal Room Known(Room room)
        {
            SFSRoom known;
            lock (rooms) known = rooms.Find(r => r.Id == room.Id) as SFSRoom;
            SFSRoom upd = room as SFSRoom;
            if (known == null || upd == null) return room;
            foreach (RoomVariable v in upd.Variables) known.SetVariable(v);
            return known;
        }
    }
}
