using System;

namespace TELRINIA.Entities
{
    /// <summary>
    /// Jackpot multiplier event of a slot room and bet level; times are ms timestamps.
    /// </summary>
    [Serializable]
    public class JackpotEventInfo
    {
        public string roomName;
        public double betCoin;
        public int value;
        public double startTime;
        public double endTime;
    }
}
