// The HUD and its dialogs: chrome, gift code, profile, prize exchange, rankings, top-up, daily missions.
using System.Linq;
using Player;
using Syrevia;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The tests share the static Host, so every test starts its own session with Home or
    /// Host.Start before driving the HUD with text commands and checking objects, alerts, printed
    /// output and recorded requests.
    /// </summary>
    public class HudTests
    {
        /// <summary>
        /// Prefixes the HUD's path, so Hud("SetTextHu 1000") runs "call HUDCanvas/HUD SetTextHu
        /// 1000"; any words after the method name travel along as its argument.
        /// </summary>
        static void Hud(string m) { Run("call HUDCanvas/HUD " + m); }
        /// <summary>
        /// Reads the object's own active flag only, so a child still reports true when an inactive
        /// parent hides it.
        /// </summary>
        static bool ActiveSelf(string path) { return Find(path).activeSelf; }
        /// <summary>
        /// Takes the body of the latest request whose path ends with the suffix, so a repeated call
        /// to one endpoint is judged by its newest send.
        /// </summary>
        static string Posted(string path) { return Host.Http.Requests.LastOrDefault(r => r.Path.EndsWith(path)).Body; }

        /// <summary>
        /// Opening the menu turns MenuLight off; after Tai Xiu has opened, a Ba Cay request leaves
        /// Ba Cay closed and the HUD collapsed.
        /// </summary>
        [Fact]
        public void HudOpensOneMiniGameAtATimeAndShowsItsChrome()
        {
            Home();
            Hud("Menu_OnClick");
            Assert.False(ActiveSelf("HUDCanvas/HUD/MenuLight"));
            Hud("taiXiuOnClick");
            // Lets a second pass so Tai Xiu is fully open before the Ba Cay click.
            Run("run 1");
            Hud("BaCay_OnClick");
            Assert.True(ActiveSelf("HUDCanvas/TaixiuMini") && ActiveSelf("HUDCanvas/ChatPanel"));
            Assert.False(ActiveSelf("HUDCanvas/obj3CayMini"));
            // An x scale of 0 is the collapsed menu.
            Assert.Equal(0, Find("HUDCanvas/HUD").transform.localScale.x);
            Hud("btnHotLine_Onclick");
            Hud("SetTextHu 1000");
            Hud("ShowPlayerCash");
            Hud("LoadJackPostIcon");
            Run("run 1");
            Assert.True(Printed("OpenURL: tel://1900 0000"));
            // Amounts get thousands separators: 1000 becomes "1,000", and the 50000 starting
            // balance becomes "50,000".
            Assert.Equal("1,000", Get<Text>("HUDCanvas/HuText").text);
            Assert.Equal("50,000", Get<Text>("HUDCanvas/Avatar/txtCash").text);
            Assert.True(ActiveSelf("HUDCanvas/jackpostIcon") && !ActiveSelf("HUDCanvas/Avatar") && !ActiveSelf("HUDCanvas/imgXu"));
        }

        // a play-now session hides the account parts; stored sound settings switch the tracks.
        [Fact]
        public void GuestLayoutAndSoundComeFromPrefs()
        {
            Host.Start(Data());
            // The prefs are in place before run 5 lets the scene start.
            PlayerPrefs.SetInt("PlayNow", 1);
            PlayerPrefs.SetString("sound_fx", "1");
            PlayerPrefs.SetString("sound_bg", "1");
            Run("run 5");
            Assert.True(ActiveSelf("HUDCanvas/LogoMini"));
            Assert.False(ActiveSelf("HUDCanvas/Avatar") || ActiveSelf("HUDCanvas/btnDoiThuong") || ActiveSelf("HUDCanvas/btnHotline"));
            Assert.True(StaticData.SOUND_EFFECT_ON && StaticData.SOUND_BACKGROUND_ON);
            Assert.Equal(0, Get<AudioSource>("HUDCanvas/TayDuSoundBg").volume);
        }

        // the drag keeps the menu on screen on both sides; the click ending a drag does not toggle it.
        [Fact]
        public void MenuDragIsClampedToTheScreen()
        {
            Home();
            Transform hud = Find("HUDCanvas/HUD").transform;
            // The pointer goes down at x 640; the expected positions fit the drag offset: 1300 −
            // 640 = 660 is inside the screen, while 2400 − 640 = 1760 is held at 1230.
            Run("mouse 640 360");
            Hud("OnPointerDown");
            Run("mouse 2400 360");
            Hud("Menu_OnDrag");
            Assert.Equal(1230, hud.position.x);
            Run("mouse 1300 360");
            Hud("Menu_OnDrag");
            Assert.Equal(660, hud.position.x);
            // In the first test this click turned MenuLight off; here it stays on because the
            // click ends a drag.
            Hud("Menu_OnClick");
            Assert.True(ActiveSelf("HUDCanvas/HUD/MenuLight"));
        }

        /// <summary>
        /// The panel stays shut without an account, an empty code raises an alert, and an accepted
        /// code is posted and then wiped from the input.
        /// </summary>
        [Fact]
        public void GiftCodeNeedsAccountAndCodeThenClearsOnOk()
        {
            Home();
            Hud("btnGiftCode");
            Assert.StartsWith("Bạn cần đăng nhập", Alert);
            Assert.False(ActiveSelf("HUDCanvas/GiftCodePanel"));
            // Setting is_login_play_now to "0" stands for a logged-in account, which these tests
            // use to get past the login check.
            PlayerPrefs.SetString("is_login_play_now", "0");
            Hud("btnGiftCode");
            Hud("btnGift_OK_Onclick");
            Assert.Equal("Vui lòng nhập mã Gift Code", Alert);
            Run("type HUDCanvas/GiftCodePanel/InputGiftCode ABC123");
            Hud("btnGift_OK_Onclick");
            // Half a second lets the HTTP reply arrive before the body and the input are checked.
            Run("run 0.5");
            Assert.Contains("\"giftCode\":\"ABC123\"", Posted("/user/do-use-giftcode"));
            Assert.Equal("", Get<Text>("HUDCanvas/GiftCodePanel/InputGiftCode/Text").text);
        }

        // a status other than "Ok" shows the server's first message.
        [Fact]
        public void GiftCodeRefusedShowsServerMessage()
        {
            Home(Data(("http/blaze/user/do-use-giftcode.json", "{\"statusCode\":\"Used\",\"messages\":[\"Mã đã dùng\"]}")));
            PlayerPrefs.SetString("is_login_play_now", "0");
            Hud("btnGiftCode");
            Run("type HUDCanvas/GiftCodePanel/InputGiftCode X1");
            Hud("btnGift_OK_Onclick");
            Run("run 0.5");
            Assert.Equal("Mã đã dùng", Alert);
            // Unlike the accepted case, a refused code stays in the input.
            Assert.Equal("X1", Get<Text>("HUDCanvas/GiftCodePanel/InputGiftCode/Text").text);
        }

        /// <summary>
        /// The second Show for the same user sends no new GET_USER_INFO, and Kick_OnClick only asks
        /// for confirmation.
        /// </summary>
        [Fact]
        public void ProfileLoadsOnceAndKicksOnlyAfterConfirm()
        {
            Home();
            Hud("profile_Click");
            Run("run 0.1");
            Run("call HUDCanvas/playerInfoDialog Show nguoiA true 42");
            Run("run 1");
            Run("call HUDCanvas/playerInfoDialog Show nguoiA true 42");
            Assert.Equal(1, Sent("GET_USER_INFO"));
            Assert.Equal("Người chơi A", Get<Text>("HUDCanvas/playerInfoDialog/txtDisplayName").text);
            Assert.Equal("ID : 42", Get<Text>("HUDCanvas/playerInfoDialog/txtUserID").text);
            Assert.Equal("Nữ", Get<Text>("HUDCanvas/playerInfoDialog/txtSex").text);
            Run("call HUDCanvas/playerInfoDialog Kick_OnClick");
            Assert.Equal(0, Sent("KICK_USER"));
            // btn2 of the confirm box is the button that sends KICK_USER with the shown user's
            // name.
            Run("click " + Box + "bottomPanel/btn2");
            Run("run 1");
            Assert.Equal("nguoiA", Host.Sfs.Requests.Last(r => r.Cmd == "KICK_USER").Params.GetUtfString("userName"));
            Assert.Equal("Đã sút người chơi khỏi bàn", Alert);
            UnityEngine.Object.Destroy(Find("HUDCanvas/playerInfoDialog"));   // as a scene change does
            Run("run 0.1");
            // A late reply to the destroyed dialog leaves the old alert in place rather than
            // showing "Lại".
            Run("push KICK_USER {\"status\":true,\"message\":\"Lại\"}");
            Run("run 0.1");
            Assert.Equal("Đã sút người chơi khỏi bàn", Alert);
        }

        // no good answer within 10 s closes the profile with a busy message.
        [Fact]
        public void ProfileTimesOutWithBusyMessage()
        {
            Home(Data(("sfs/GET_USER_INFO.json", "{\"params\":{\"status\":false}}")));
            Hud("profile_Click");
            Run("run 0.1");
            Run("call HUDCanvas/playerInfoDialog Show nguoiB");
            // Checks at 9 s and again at 11 s bracket the timeout.
            Run("run 9");
            Assert.True(ActiveSelf("HUDCanvas/playerInfoDialog/PanelHolder"));
            Run("run 2");
            Assert.Equal("Server đang bận", Alert);
            Assert.False(ActiveSelf("HUDCanvas/playerInfoDialog/PanelHolder"));
        }

        /// <summary>
        /// Cards are filtered by provider, a card buy shows its PIN, a refused gift buy shows the
        /// server's alert, and a history row refills the top-up dialog.
        /// </summary>
        [Fact]
        public void ExchangeFiltersBuysAndOpensRelidFromHistory()
        {
            Home();
            Hud("BtnDoiThuong");
            Run("run 1");
            var cards = Find("HUDCanvas/doiThuongDialog/CardInfoPanel").transform;
            // At first only the first card is shown; choosing VT below swaps which card is
            // visible.
            Assert.True(cards.GetChild(0).gameObject.activeSelf && !cards.GetChild(1).gameObject.activeSelf);
            Run("click HUDCanvas/doiThuongDialog/CardInfoPanel/cardInfo(Clone)[0]");
            Run("run 1");
            // The first card is bought as MB10 paid in RUB, and its PIN is shown in Code.
            Assert.Contains("\"commodityCode\":\"MB10\",\"paidCCY\":\"RUB\"", Posted("trade/buy-card"));
            Assert.Equal("PIN456", Get<Text>("HUDCanvas/doiThuongDialog/Code").text);
            Run("call HUDCanvas/doiThuongDialog btnProvider_Click VT");
            Assert.True(!cards.GetChild(0).gameObject.activeSelf && cards.GetChild(1).gameObject.activeSelf);
            Color orange = Get<Text>("HUDCanvas/doiThuongDialog/txtDoiVatPham").color;
            // The selected label's green channel must equal 141/255 to three decimals.
            Assert.Equal(141 / 255f, orange.g, 3);
            Run("call HUDCanvas/doiThuongDialog BtnDoiQua");
            Run("run 1");
            Run("click HUDCanvas/doiThuongDialog/DoiQuaItemPanel/DoiQuaItem(Clone)");
            Run("run 1");
            Assert.Contains("\"commodityCode\":\"PH1\"", Posted("trade/buy-item"));
            Assert.Equal("Bạn không đủ Xèng để đổi quà này", Alert);
            Run("call HUDCanvas/doiThuongDialog btnLichSu");
            Run("run 1");
            Assert.Equal(3, Find("HUDCanvas/doiThuongDialog/LichSuItemPanel").transform.childCount);
            Run("call HUDCanvas/doiThuongDialog/LichSuItemPanel/LichSuItem(Clone) item_Onclick");
            Assert.True(ActiveSelf("HUDCanvas/RelidPanel"));
            // open_ReLid copies the serial and PIN of the history entry into the top-up fields.
            Hud("open_ReLid");
            Run("run 0.1");
            Assert.Equal("SER123", Get<InputField>("HUDCanvas/napTienDialog/inputSeri").text);
            Assert.Equal("PIN456", Get<InputField>("HUDCanvas/napTienDialog/inputPass").text);
            Hud("napVaoDienThoai");
            // The PIN goes into a USSD dial string, *100*PIN456#.
            Assert.True(Printed("OpenURL: tel://*100*PIN456#"));
        }

        // a shorter list hides the previous tab's extra rows.
        [Fact]
        public void RankingTabsReplaceRows()
        {
            Home();
            Hud("ranking_Click");
            Run("run 1");
            var rows = Find("HUDCanvas/RankingDialog/PanelUserItem").transform;
            // The first tab fills four rows; tab 2 reuses them, shows one and hides the other
            // three.
            Assert.Equal(4, rows.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Run("call HUDCanvas/RankingDialog BtnClick 2");
            Run("run 1");
            Assert.Equal(1, rows.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            // This tab's amount is shown as a time, 01:02.05, rather than as money.
            Assert.Equal("01:02.05", rows.GetChild(0).Find("txtAmt_K").GetComponent<Text>().text);
            Run("call HUDCanvas/RankingDialog BtnClick 5");
            Run("run 1");
            // Tab 5 asks the server with gameType=KIWI_TLMN in the query.
            Assert.Contains("gameType=KIWI_TLMN", Host.Http.Requests.Last().Query);
            // The chosen tab's underline takes the highlight color, and the tab left behind gets
            // alpha 0.
            Assert.Equal(Config.HIGHLIGHT_COLOR.g, Get<Image>("HUDCanvas/RankingDialog/PanelButton/Tab5/Line").color.g);
            Assert.Equal(0, Get<Image>("HUDCanvas/RankingDialog/PanelButton/Tab2/Line").color.a);
        }

        // empty card fields are refused; each SMS button texts its own number.
        [Fact]
        public void TopUpChecksCardAndTextsEachSmsNumber()
        {
            Home();
            Hud("NapTien_Click");
            Run("run 0.1");
            Run("call HUDCanvas/napTienDialog OnClickLid");
            Run("run 0.1");
            Assert.Equal("Bạn chưa nhập Seri hoặc Mã thẻ", Get<Text>("HUDCanvas/napTienDialog/txtReport").text);
            Assert.Null(Posted("/depo/deposit-card"));
            Run("type HUDCanvas/napTienDialog/inputSeri 1111");
            Run("type HUDCanvas/napTienDialog/inputPass 2222");
            // Button 2 picks the VT card type, which appears as cardType in the posted body.
            Run("call HUDCanvas/napTienDialog Btn 2");
            Run("call HUDCanvas/napTienDialog OnClickLid");
            Run("run 1");
            Assert.Contains("\"cardType\":\"VT\",\"serial\":\"1111\",\"code\":\"2222\"", Posted("/depo/deposit-card"));
            // After the send the serial field is emptied.
            Assert.Equal("", Get<InputField>("HUDCanvas/napTienDialog/inputSeri").text);
            Run("call HUDCanvas/napTienDialog GetSMS");
            Run("run 1");
            // Each SMS button builds sms:number?body=syntax plus the user id, so NAP10 goes to
            // 8085 and NAP20 to 8185.
            Run("call HUDCanvas/napTienDialog btnSMSClick 0");
            Run("call HUDCanvas/napTienDialog btnSMSClick 1");
            Assert.True(Printed("OpenURL: sms:8085?body=NAP10 guest-0001") && Printed("OpenURL: sms:8185?body=NAP20 guest-0001"));
            // Visa hides the serial/PIN fields, and the card half shows them again with a white
            // label.
            Run("call HUDCanvas/napTienDialog visa");
            Assert.False(ActiveSelf("HUDCanvas/napTienDialog/seriPass"));
            Run("call HUDCanvas/napTienDialog naptheSelect.napthe");   // the card/visa switch's card half
            Assert.True(ActiveSelf("HUDCanvas/napTienDialog/seriPass"));
            Assert.Equal(Color.white, Get<Text>("HUDCanvas/napTienDialog/Card").color);
        }

        /// <summary>
        /// The claimable row shows Complete100 and the badge reads 1; claiming posts m1, shows the
        /// reward and swaps the row to Complete101.
        /// </summary>
        [Fact]
        public void DailyMissionClaimMarksRowAndLowersBadge()
        {
            Home();
            Hud("btnGiftClick");
            Run("call HUDCanvas/GiftDialog DailyQuestOnClick");
            Run("run 1");
            string row = "HUDCanvas/GiftDialog/dailyQuestion/PanelItem/DailyQuestItem(Clone)";
            Assert.True(ActiveSelf(row + "/Complete100"));
            Assert.Equal("1", Get<Text>("HUDCanvas/notiIconNhiemVu/Text").text);
            Run("call " + row + " CompleteOnClick");
            Run("run 1");
            Assert.Contains("\"missionId\":\"m1\"", Posted("user/receive-daily-mission-bonus"));
            Assert.Equal("Bạn đã nhận thưởng 5000 Xèng ", Alert);
            Assert.True(ActiveSelf(row + "/Complete101") && !ActiveSelf(row + "/Complete100"));
            // One claim takes the badge from 1 to 0, and at 0 the badge is hidden.
            Assert.False(ActiveSelf("HUDCanvas/notiIconNhiemVu"));
        }
    }
}
