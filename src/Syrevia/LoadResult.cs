using UnityEngine;

namespace Syrevia
{
    /// <summary>
    /// Result of Commons.Load: the downloaded texture, or null.
    /// </summary>
    public class LoadResult
    {
        public Texture texture;
    }
}
