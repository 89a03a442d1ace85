using System;

namespace Syrevia.Game
{
    /// <summary>
    /// Body of trade/buy-card and trade/buy-item.
    /// </summary>
    [Serializable]
    public class CardJSonBody
    {
        public string userId;
        public string commodityCode;
        public string paidCCY;
    }
}
