using System.Collections.Generic;
using TELRINIA.Entities;

namespace TELRINIA.Utility
{
    /// <summary>
    /// Session state shared by all scenes. Everything starts non-null so screens work before login.
    /// </summary>
    public static class StaticData
    {
        // Account and balance
        public static UserInfo user = new UserInfo();
        public static BaseUserInfo baseUser = new BaseUserInfo();
        public static string CURRENCY_CODE = "RUB";
        public static bool isNewLogin;

        // Facebook sign-in
        public static string SOCIAL_ID = string.Empty;
        public static string SOCIAL_TOKEN = string.Empty;
        public static string SOCIAL_DISP_NAME = string.Empty;
        public static string URL_AVATAR = string.Empty;

        // Switches from cms/get-game-app-config and the LOGIN consts
        public static bool APP_IN_REVIEW;
        public static int CARD_BUY_ENABLED;
        public static int ITEM_BUY_ENABLE;
        public static int CARD_CHARGE_ENABLE;
        public static int SMS_ENABLE;
        public static bool IAP_ENABLE;
        public static bool BROKER_ENABLE;
        public static bool MINI_ENABLE = true;
        public static string SOCIAL_URL = string.Empty;
        public static string IP_PING = string.Empty;
        public static string HOT_LINE = string.Empty;
        public static string EMAIL = string.Empty;

        // Top-up with a bought card (relid)
        public static bool isRelid;
        public static string CARD_SERI = string.Empty;
        public static string CARD_CODE = string.Empty;
        public static bool CheckModalDialog;

        // Scenes and sound
        public static bool CheckChangeScene;
        public static bool IN_GAME_PLAY;
        public static bool IN_SCENE_GAMES;
        public static string LAST_SCENE = string.Empty;
        public static string SCENE_GAME_PLAYING = string.Empty;
        public static bool SOUND_BACKGROUND_ON = true;
        public static bool SOUND_EFFECT_ON = true;
        public static string SOUND_IS_PLAYING = "Games";

        // Lobbies
        public static string SELECTED_GAME = string.Empty;
        public static string SELECTED_GROUP = string.Empty;
        public static int MAX_TABLE = 20;
        public static string nameLobby = string.Empty;

        // Slot bet levels, jars and free spins
        public static double MUC_CUOC_1;
        public static double MUC_CUOC_2;
        public static double MUC_CUOC_3;
        public static double MUC_CUOC;
        public static int JAR_INDEX;
        public static double JAR_VALUE_ONLOAD;
        public static int FREE_1;
        public static int FREE_2;
        public static int FREE_3;

        // Events, news, broadcasts
        public static EventInfo[] eventInfo = new EventInfo[0];
        public static JackpotEventInfo[] jackpotEvent = new JackpotEventInfo[0];
        // Jackpot multiplier per slot game (Diamond, HoaQua, AiCap) and bet level; 0 = none.
        public static int[][] checkJackpotEvent = { new int[3], new int[3], new int[3] };
        public static NewsItem[] NewsArray = new NewsItem[0];
        public static List<BroadCastItem> BroadCastListItem = new List<BroadCastItem>();
    }
}
