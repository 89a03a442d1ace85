using System;

namespace TELRINIA.Entities
{
    /// <summary>
    /// Server event (JSON_DATA_EVENT item); "goldTime" events carry daily time frames.
    /// </summary>
    [Serializable]
    public class EventInfo
    {
        public string id;
        public string title;
        public string content;
        public string image;
        public string url;
        public string eventType;
        public int priority;
        public EventData eventData;
    }

    [Serializable]
    public class EventData
    {
        public double fromTime;
        public double toTime;
        public EventCfgData cfgData;
    }

    [Serializable]
    public class EventCfgData
    {
        public TimeFrame[] timeFrames;
    }

    // beginTime and endTime are "HHmmss".
    [Serializable]
    public class TimeFrame
    {
        public string beginTime;
        public string endTime;
        public bool enabled;
    }
}
