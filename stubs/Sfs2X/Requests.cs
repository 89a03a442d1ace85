// Stand-in for the SmartFoxServer 2X client's requests; each one names itself and describes its content for the server stand-in.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public abstract class BaseRequest : IRequest
    {
        internal abstract string Name { get; }
        internal virtual ISFSObject Content { get { return new SFSObject(); } }
    }

    public class ExtensionRequest : BaseRequest
    {
        internal readonly string Cmd;
        internal readonly ISFSObject Params;
        internal readonly Room Room;

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
        {
            Cmd = extCmd;
            Params = parameters ?? new SFSObject();
            Room = room;
        }

        internal override string Name { get { return Cmd; } }
        internal override ISFSObject Content { get { return Params; } }
    }

    public class LoginRequest : BaseRequest
    {
        internal readonly string UserName, Password, ZoneName;
        internal readonly ISFSObject Params;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
            Params = parameters;
        }

        internal override string Name { get { return "LOGIN"; } }
        internal override ISFSObject Content
        {
            get
            {
                SFSObject o = new SFSObject();
                o.PutUtfString("userName", UserName);
                o.PutUtfString("password", Password);
                o.PutUtfString("zoneName", ZoneName);
                o.PutSFSObject("params", Params);
                return o;
            }
        }
    }

    public class LogoutRequest : BaseRequest
    {
        internal override string Name { get { return "LOGOUT"; } }
    }

    public class JoinRoomRequest : BaseRequest
    {
        internal readonly object Id;

        /// <summary>
        /// Only the room id or name is taken. The library's request also takes a password, a room
        /// to leave and a spectator flag.
        /// </summary>
        public JoinRoomRequest(object id) { Id = id; }

        internal override string Name { get { return "JOIN_ROOM"; } }
        internal override ISFSObject Content { get { return Named("id", Id); } }

        internal static ISFSObject Named(string key, object val)
        {
            SFSObject o = new SFSObject();
            o.Put(key, val);
            return o;
        }
    }

    public class SetUserVariablesRequest : BaseRequest
    {
        internal readonly List<UserVariable> Variables;

        public SetUserVariablesRequest(List<UserVariable> userVariables) { Variables = userVariables; }

        internal override string Name { get { return "SET_USER_VARIABLES"; } }
        internal override ISFSObject Content
        {
            get
            {
                SFSObject o = new SFSObject();
                foreach (UserVariable v in Variables) o.Put(v.Name, v.Value);
                return o;
            }
        }
    }

    public class SubscribeRoomGroupRequest : BaseRequest
    {
        internal readonly string GroupId;

        public SubscribeRoomGroupRequest(string groupId) { GroupId = groupId; }

        internal override string Name { get { return "SUBSCRIBE_ROOM_GROUP"; } }
        internal override ISFSObject Content { get { return JoinRoomRequest.Named("groupId", GroupId); } }
    }

    public class UnsubscribeRoomGroupRequest : BaseRequest
    {
        internal readonly string GroupId;

        public UnsubscribeRoomGroupRequest(string groupId) { GroupId = groupId; }

        internal override string Name { get { return "UNSUBSCRIBE_ROOM_GROUP"; } }
        internal override ISFSObject Content { get { return JoinRoomRequest.Named("groupId", GroupId); } }
    }
}
