namespace TELRINIA
{
    /// <summary>
    /// Loop: shown `repeat` times (at least once); Forever: stays in the rotation.
    /// </summary>
    public enum LifeCycle { Loop, Forever }

    public enum BroadcastType { Normal, Event }

    /// <summary>
    /// The server's priority number (cast from int).
    /// </summary>
    public enum BroadcastPriority { Normal }

    /// <summary>
    /// One message of the broadcast ticker.
    /// </summary>
    public class BroadCastItem
    {
        public string content;
        public LifeCycle lifeCycle;
        public BroadcastType type;
        public BroadcastPriority priority;
        public string eventId;
        public int repeat;

        public BroadCastItem(string content, LifeCycle lifeCycle, BroadcastType type, BroadcastPriority priority, string eventId, int repeat)
        {
            this.content = content;
            this.lifeCycle = lifeCycle;
            this.type = type;
            this.priority = priority;
            this.eventId = eventId;
            this.repeat = repeat;
        }
    }
}
