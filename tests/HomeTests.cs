// The home screen: balance and pushes, badges, feature switches, log out, game tiles, fades.
using System.IO;
using System.Linq;
using Player;
using Scripts.Network;
using Syrevia;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// Path of the i-th game tile, counted from 0, under the game list.
        /// </summary>
        static string Tile(int i) { return "GameController/PanelGameList/GameIcon[" + i + "]"; }

        // The sample with one text replaced in one of its files.
        static string With(string file, string from, string to)
        {
            string d = Data(), f = Path.Combine(d, file);
            File.WriteAllText(f, File.ReadAllText(f).Replace(from, to));
            return d;
        }

        [Fact]
        public void ServerPushesSetBalanceUserInfoBroadcastAndJoin()
        {
            Home();
            // A push with a message and an amount alerts the message and sets the balance, shown
            // with thousands separators.
            Run("push PLAYER_CHANGE_CASH {\"userMessageAffect\":\"Bạn được cộng Xu\",\"userCashAffect\":51000}");
            Run("run 0.1");
            Assert.Equal("Bạn được cộng Xu", Alert);
            Assert.Equal(51000, StaticData.baseUser.balances.RUB);
            Assert.Equal("51,000", Txt("HUDCanvas/Avatar/txtCash"));
            Run("push PLAYER_CHANGE_CASH {}");   // no amount: the user variable UserCash
            Run("run 0.1");
            Assert.Equal(50000, StaticData.baseUser.balances.RUB);
            // A profile push, a win broadcast and a join request, handled together in the next
            // run.
            Run("push GET_GAME_INFO {\"jsonData\":{\"displayName\":\"An\",\"avatarUri\":\"3\",\"balances\":{\"RUB\":72000}}}");
            Run("push broadCast {\"userName\":\"Tuấn\",\"winCash\":2500000,\"roomName\":\"Diamond\"}");
            Run("push USER_JOIN_ROOM {\"roomID\":12,\"password\":\"abc\"}");
            Run("run 0.1");
            Assert.Equal("An", Txt("HUDCanvas/Avatar/txtName"));
            Assert.Equal("72,000", Txt("HUDCanvas/Avatar/txtCash"));
            // Room Diamond appears under its game title in the ticker text.
            Assert.Contains(StaticData.BroadCastListItem, b => b.content.StartsWith("Người chơi Tuấn thắng 2,500,000 tại game Công Thành"));
            var join = Host.Sfs.Requests.Last(r => r.Cmd == "USER_JOIN_ROOM").Params;
            // The join request carries the pushed room under the lower-case key roomid, with the
            // password.
            Assert.Equal(12, join.GetInt("roomid"));
            Assert.Equal("abc", join.GetUtfString("password"));
        }

        [Fact]
        public void HomeBadgesCountWheelTurnsReadyMissionsAndUnreadMail()
        {
            Home();
            // From the sample: 2 wheel turns and 1 ready mission add up to the 3 of the total
            // badge.
            Assert.Equal("2", Txt("HUDCanvas/notiIconVongQuay/Text"));
            Assert.Equal("1", Txt("HUDCanvas/notiIconNhiemVu/Text"));
            Assert.Equal("3", Txt("HUDCanvas/txtNotiNumber"));
            Assert.True(On("HUDCanvas/notiNumberIcon") && On("HUDCanvas/red_icon_mail"));
        }

        [Fact]
        public void FeatureSwitchesFollowTheAppConfig()
        {
            Home();
            // Switches on in the sample app config; the SMS, agency and in-app tabs stay off.
            Assert.True(On("HUDCanvas/btnChitietvip") && On("HUDCanvas/btnVongQuay") && On("HUDCanvas/btnDoiThuong"));
            Assert.True(Find("HUDCanvas/napTienDialog/btnNapThe").activeSelf && Find("HUDCanvas/doiThuongDialog/btnDoiQua").activeSelf);
            Assert.False(Find("HUDCanvas/napTienDialog/btnSMS").activeSelf || Find("HUDCanvas/napTienDialog/btnDaiLy").activeSelf);
            Assert.False(Find("HUDCanvas/napTienDialog/btnIAP").activeSelf);
        }

        // in review mode the paid parts hide; with in-app purchase on, only its top-up tab is left.
        [Fact]
        public void ReviewModeHidesPaidFeaturesAndOffersInAppPurchase()
        {
            // One replacement both turns in-app purchase on and adds appInReview.
            Home(With("http/main/cms/get-game-app-config.json", "\"iapEnable\": false", "\"iapEnable\": true, \"appInReview\": true"));
            Assert.False(On("HUDCanvas/btnChitietvip") || On("HUDCanvas/logoVip") || On("HUDCanvas/btnDoiThuong"));
            Assert.False(On("HUDCanvas/btnHotline") || On("HUDCanvas/btnVongQuay") || On("GameController/BroadCast"));
            Assert.True(On("HUDCanvas/btnTipVip"));
            Assert.True(Find("HUDCanvas/napTienDialog/btnIAP").activeSelf);
            Assert.False(Find("HUDCanvas/napTienDialog/btnNap").activeSelf);
        }

        // HUD logout on "Games", reached by SceneManager.LoadScene: the active scene picks the controller
        [Fact]
        public void LogoutAsksThenClearsTheSessionAndLogsInAsGuestAgain()
        {
            Home();
            Run("call HUDCanvas/HUD LogoutClick");
            Assert.Equal("Bạn muốn đăng xuất tài khoản?", Alert);
            // btn2 is the confirm button of the question dialog.
            Run("click " + Box + "bottomPanel/btn2");
            Assert.Equal("", StaticData.user.accessToken);
            Assert.Equal(1, PlayerPrefs.GetInt("PlayNow"));
            Assert.Equal("0", PlayerPrefs.GetString("auto_login"));
            Assert.False(ConnectionManager.IsInitialized);
            // Within 5 s a second LOGIN goes out, the first being the boot's, and the game is back
            // in Games.
            Run("run 5");
            Assert.Equal(2, Sent("LOGIN"));
            Assert.Equal("Games", Engine.ActiveScene);
        }

        // the floating mini-game menu (kept from another scene) also logs out on "Games"
        [Fact]
        public void MiniMenuLogoutOnHomeAsksToLogOut()
        {
            Home();
            // The mini-game menu is shown on the home scene before its logout is called.
            MiniGameManager.Show();
            Run("call GameMiniCanvas/MiniGameManager LogoutClick");
            Run("run 2");
            Assert.Equal("Bạn muốn đăng xuất tài khoản?", Alert);
            Assert.Equal("Games", Engine.ActiveScene);
        }

        [Fact]
        public void GlobalPushesReachChatAndBadges()
        {
            Home();
            // The chat dialog is hidden first, so a new message starts the chat icon's animator
            // instead.
            Run("call HUDCanvas/ChatPanel/ChatDialog Hide");
            Run("push CHAT_SEND_MESS {\"userName\":\"Lan\",\"message\":\"Chào\"}");
            Run("push GLOBAL_MESSAGE {\"type\":\"NEW_MAIL\"}");
            Run("push GLOBAL_MESSAGE {\"type\":\"VQMM_GET_STATE\",\"soLuotQuay\":5}");
            // The new task count adds to the 1 ready mission, giving 3; the total badge is wheel
            // plus missions, 5 + 3 = 8, while the new mail only turns on its red icon.
            Run("push GLOBAL_MESSAGE {\"type\":\"NEW_TASK\",\"newItemCount\":2}");
            Run("run 0.1");
            Assert.Equal("Lan: Chào", Txt("HUDCanvas/ChatPanel/ChatDialog/listMessagePanel/messageItem/Text"));
            Assert.True(Get<Animator>("HUDCanvas/itemChatNew").enabled);
            Assert.True(On("HUDCanvas/red_icon_mail"));
            Assert.Equal("5", Txt("HUDCanvas/notiIconVongQuay/Text"));
            Assert.Equal("3", Txt("HUDCanvas/notiIconNhiemVu/Text"));
            Assert.Equal("8", Txt("HUDCanvas/txtNotiNumber"));
        }

        // each jar command updates its own tile (JAR_AICAP tile 2)
        [Fact]
        public void JarPushesUpdateTheirTiles()
        {
            Home();
            // Each jar push updates one tile, Diamond tile 0, HoaQua tile 1, AICAP tile 2, and the
            // big-jar text shows the last of its three results.
            Run("push Jar_Diamond {\"Jar_Result\":[1,2,3]}");
            Run("push Jar_HoaQua {\"Jar_Result\":[4,5,6]}");
            Run("push JAR_AICAP {\"Jar_Result\":[7,8,9]}");
            Run("run 1");
            Assert.Equal(new[] { "3", "6", "9" }, Enumerable.Range(0, 3).Select(i => Txt(Tile(i) + "/txtHuLon")));
        }

        // a drop-down message is a notification (a jackpot one also loops on the ticker), others a dialog
        [Fact]
        public void GlobalMessageNotifiesOrOpensADialog()
        {
            Home();
            // DROP_DOWN makes it a notification and JACKPOT also adds it to the ticker list.
            Run("push GLOBAL_MESSAGE {\"type\":\"X\",\"message\":\"Nổ hũ!\",\"DROP_DOWN\":1,\"JACKPOT\":1}");
            Run("run 0.1");
            Assert.Equal("Nổ hũ!", Txt("Notification/txtMessage"));
            Assert.Contains(StaticData.BroadCastListItem, b => b.content == "Nổ hũ!");
            // Without those flags the message opens the dialog instead.
            Run("push GLOBAL_MESSAGE {\"type\":\"X\",\"message\":\"Bảo trì\"}");
            Run("run 0.1");
            Assert.Equal("Bảo trì", Alert);
        }

        // a second balance update stops the first one's animation and goes on from its total
        [Fact]
        public void UpdateCashAnimatesToTheNewBalanceAcrossOverlappingUpdates()
        {
            Home();
            // From a balance of 50000, this update adds 1000 and is cut off after 0.3 s by the
            // next.
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":1000}");
            Run("run 0.3");
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":2000,\"miniGame\":1}");
            Run("run 3");
            // Only the plain update changes the stored balance, 50000 + 1000 = 51000; the text
            // also counts the mini-game 2000, giving 53,000.
            Assert.Equal(51000, StaticData.baseUser.balances.RUB);
            Assert.Equal("53,000", Txt("HUDCanvas/Avatar/txtCash"));
            // -500 with a delay and -300 at once move only the text: 53,000 - 800 = 52,200.
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":-500,\"miniGame\":1,\"delay\":1}");
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":-300,\"miniGame\":1}");
            Run("run 3");
            Assert.Equal("52,200", Txt("HUDCanvas/Avatar/txtCash"));   // two mini-game updates (no total) only move the text
            // A mini-game update cut off by another still adds in full: 52,200 + 1000 + 2000 =
            // 55,200.
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":1000,\"miniGame\":1}");
            Run("run 0.3");
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":2000,\"miniGame\":1}");
            Run("run 3");
            Assert.Equal("55,200", Txt("HUDCanvas/Avatar/txtCash"));   // a mini-game update is stopped too and goes on from its end
        }

        [Fact]
        public void GameTilesShowTheirGameAndOpenIt()
        {
            Home();
            Assert.Equal("icon_Diamond", Get<Image>(Tile(0) + "/Icon").sprite.name);
            Assert.Equal("5,000,000", Txt(Tile(0) + "/txtJackpotCash"));
            Assert.True(On(Tile(5) + "/txtTime") && !On(Tile(5) + "/txtHuNho"));   // Tai Xiu layout
            // A guest is asked to log in and the Tai Xiu panel stays closed.
            Run("call " + Tile(5) + " Click");
            Assert.Equal("Bạn cần đăng nhập tài khoản để sử dụng chức năng này!", Alert);
            Assert.False(On("HUDCanvas/TaixiuMini"));
            // With is_login_play_now set to 0 the tile treats the player as logged in, so the next
            // click opens Tai Xiu and asks for its state.
            PlayerPrefs.SetString("is_login_play_now", "0");
            Run("call " + Tile(5) + " Click");
            Run("run 0.5");
            Assert.True(On("HUDCanvas/TaixiuMini"));
            Assert.True(Sent("MINI_TAI_XIU_GET_STATE") > 0);
            // Downloading tile 2's game hides its download button and fetches the aicap-scene
            // bundle.
            Run("call " + Tile(2) + " downloadScene");
            Run("run 0.5");
            Assert.False(Find(Tile(2) + "/btnDownload").activeSelf);
            Assert.Contains(Host.Http.Requests, r => r.Path == "/bundles/Android/aicap-scene");
        }

        // also the slot tile
        [Fact]
        public void SlotTileFadesToTheSlotLobbyAndDropsCallsDuringTheFade()
        {
            Home();
            // Logged in, as in the tile test, so the click goes on to the slot game.
            PlayerPrefs.SetString("is_login_play_now", "0");
            // The click logs out of the game server at once and starts the fade with the loading
            // modal.
            Run("call " + Tile(0) + " Click");
            Assert.Equal(1, Sent("LOGOUT"));
            Assert.False(ConnectionManager.IsInitialized);
            Assert.True(On("ModalLoading") && Find("AutoFade/Fading").tag == "FadeScene");
            Assert.Equal("Bốc Thăm", StaticData.SCENE_GAME_PLAYING);
            // A level load during the fade is dropped, so SCENE_GAME_PLAYING keeps its value; 2 s
            // later the fade has reached SlotLobby.
            AutoFade.LoadLevel("Diamond");
            Assert.Equal("Bốc Thăm", StaticData.SCENE_GAME_PLAYING);
            Run("run 2");
            Assert.Equal("SlotLobby", Engine.ActiveScene);
            Assert.Equal("Diamond", AutoFade.GetLevelCurentPlay());
        }
    }
}
