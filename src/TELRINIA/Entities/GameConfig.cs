/*
 * Serializable data for the home-screen game list: GameConfigList holds the game tiles and the
 * key-value constants from the login config.
 */
using System;

namespace TELRINIA.Entities
{
    /// <summary>
    /// A game tile of the home screen (LOGIN "config" games[]).
    /// </summary>
    [Serializable]
    public class GameConfig
    {
        public string name;
        public string icon;
        public string message;
        public string url;
        public bool active;
        public bool isActiveHu;
        public bool enableJackpot;
        public double jackpotCash;

        /// <summary>
        /// Fills only the five display fields; isActiveHu, enableJackpot and jackpotCash keep
        /// whatever they held.
        /// </summary>
        public void SetValue(string name, string icon, string message, string url, bool active)
        {
            this.name = name;
            this.icon = icon;
            this.message = message;
            this.url = url;
            this.active = active;
        }
    }

    [Serializable]
    public class GameConfigList
    {
        /// <summary>
        /// Both arrays start empty rather than null, so a new list can be looped over at once.
        /// </summary>
        public GameConfig[] games = new GameConfig[0];
        public ConstConfig[] consts = new ConstConfig[0];
    }

    [Serializable]
    public class ConstConfig
    {
        public string key;
        public string value;
    }
}
