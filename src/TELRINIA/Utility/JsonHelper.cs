using System;
using UnityEngine;

namespace TELRINIA.Utility
{
    /// <summary>
    /// JsonUtility reads no top-level arrays, so the array is wrapped in an object first.
    /// </summary>
    public static class JsonHelper
    {
        public static T[] getJsonArray<T>(string json)
        {
            return JsonUtility.FromJson<Wrapper<T>>("{\"Items\":" + json + "}").Items;
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }
}
