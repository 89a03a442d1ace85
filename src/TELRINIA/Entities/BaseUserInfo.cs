using System;

namespace TELRINIA.Entities
{
    /// <summary>
    /// Player profile sent by the game server (JSON_DATA / LOGIN "data").
    /// </summary>
    [Serializable]
    public class BaseUserInfo
    {
        public string displayName;
        public string avatarUri;
        public int vipId;
        public int sex;
        public Balances balances = new Balances();
    }

    [Serializable]
    public class Balances
    {
        public double RUB;
    }
}
