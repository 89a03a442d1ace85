/*
 * Serializable title and body of one news entry.
 */
using System;

namespace TELRINIA.Entities
{
    [Serializable]
    public class NewsItem
    {
        public string title;
        public string content;
    }
}
