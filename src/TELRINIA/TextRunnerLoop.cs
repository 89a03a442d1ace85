using System.Collections.Generic;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace TELRINIA
{
    /// <summary>
    /// Broadcast ticker. The queue is StaticData.BroadCastListItem; its items are shown on txtContent
    /// one after the other, each for showTime seconds.
    /// </summary>
    public class TextRunnerLoop : MonoBehaviour
    {
        public static TextRunnerLoop Instance;
        public Text txtContent;
        public float showTime = 5f;

        BroadCastItem current;
        float timeLeft;

        void Awake()
        {
            Instance = this;
        }

        public void AddBroadCast(string content, LifeCycle lifeCycle, BroadcastType type, BroadcastPriority priority, string eventId, int repeat)
        {
            StaticData.BroadCastListItem.Add(new BroadCastItem(content, lifeCycle, type, priority, eventId, repeat));
        }

        void Update()
        {
            timeLeft -= Time.deltaTime;
            if (current != null && timeLeft > 0)
                return;
            List<BroadCastItem> queue = StaticData.BroadCastListItem;
            if (current != null)
            {
                // A shown item goes to the back of the queue, or leaves it when its repeats are used up.
                queue.Remove(current);
                current.repeat--;
                if (current.lifeCycle == LifeCycle.Forever || current.repeat > 0)
                    queue.Add(current);
                current = null;
            }
            if (queue.Count == 0)
            {
                txtContent.text = string.Empty;
                return;
            }
            current = queue[0];
            txtContent.text = current.content;
            timeLeft = showTime;
        }
    }
}
