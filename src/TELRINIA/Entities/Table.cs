using System;

namespace TELRINIA.Entities
{
    /// <summary>
    /// One table of the card lobby: a live room (id > 0) or a template (id <= 0).
    /// </summary>
    [Serializable]
    public class Table
    {
        public int id;
        public double cash;
        public double min_cash;
        public int count_users;
        public int total_users;
        public bool has_password;
        public bool template;
    }

    [Serializable]
    public class TableConfig
    {
        public Table setting;
        public int count;
    }

    /// <summary>
    /// A table group of the lobby's JSON_CONFIG.
    /// </summary>
    [Serializable]
    public class RoomConfig
    {
        public string group;
        public string name;
        public bool selected;
        public string currency_code;
        public TableConfig[] tables;
    }

    [Serializable]
    public class RoomConfigList
    {
        public RoomConfig[] rooms;
    }
}
