/*
 * Drives the client through the Poker and BaCay windows, the wheel dialog and the floating menu by
 * sending text commands to the host. Each test then reads back UI text, sprite names, transforms
 * and the recorded SFS requests. Each test boots fresh through Home, sometimes on its own copied
 * data folder whose JSON reply files are edited before or during the run to change the server's
 * answer. Time moves only through "run" commands, so the waits decide whether a spin has ended
 * before the next press or assert. Counting requests with Sent shows whether a press during a spin
 * was ignored.
 */
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class MiniGameTests
    {
        /// <summary>
        /// Scene paths of the three windows under the HUD; the menu test reaches the same windows
        /// under GameMiniCanvas instead.
        /// </summary>
        const string Poker = "HUDCanvas/objPokerMini", BaCay = "HUDCanvas/obj3CayMini", Wheel = "HUDCanvas/vongQuayDialog";

        /// <summary>
        /// Gives the name of the sprite on the path's Image, so card faces are compared by sprite
        /// name rather than by pixels.
        /// </summary>
        static string Sprite(string path) { return Get<Image>(path).sprite.name; }

        [Fact]
        public void PokerSpinShowsFiveCardsPotAndWin()
        {
            Home();
            Run("call HUDCanvas/HUD Poker_OnClick");
            Run("run 1");
            // The pot and bet-button texts are read after one second, so the window's opening
            // state reply must have arrived and been formatted by then.
            Assert.Equal("1,500,000", Txt(Poker + "/HuTxt"));
            Assert.Equal("2000", Txt(Poker + "/ListButton2"));
            Run("call " + Poker + " Quay");
            Run("run 0.5");
            Run("call " + Poker + " Quay");   // spinning already: no second request
            // The 0.5 s and 2.6 s waits add up to 3.1 s, which is enough for the spin to finish
            // before the cards and the win are read.
            Run("run 2.6");
            Assert.Equal(1, Sent("MINI_POKER_QUAY"));
            // The five card values are read in slot order, cardNumber0 to cardNumber4.
            Assert.Equal(new[] { "qden", "qden", "6do", "kdo", "4den" }, Enumerable.Range(0, 5).Select(i => Sprite(Poker + "/cardNumber" + i + "/GiaTri")));
            Assert.Equal("quanqden", Sprite(Poker + "/cardNumber0/HinhDaiDien"));
            Assert.Equal("tepbe", Sprite(Poker + "/cardNumber0/Chat"));
            // The pot goes from 1,500,000 before the spin to 1,500,100 after it, while the
            // player's win shows as +400.
            Assert.Equal("+400", Txt(Poker + "/coinReceived"));
            Assert.True(Find(Poker + "/coinReceived").activeSelf);
            Assert.Equal("1,500,100", Txt(Poker + "/HuTxt"));
            Assert.False(Printed("Exception"));   // three GET_STATE replies on opening, each parsing the pot text
        }

        // bet level, auto-spin, top winners, payout guide
        [Fact]
        public void PokerBetLevelAutoSpinTopWinnersAndGuide()
        {
            Home();
            Run("call HUDCanvas/HUD Poker_OnClick");
            Run("run 1");
            // Picking bet level 1 shows ListPrice1, hides ListPrice0 and asks for the state again,
            // with the new mucCuoc of 1000 in that request.
            Run("call " + Poker + " BtnMucTien 1");
            Run("run 0.5");
            Assert.True(Find(Poker + "/ListPrice1").activeSelf);
            Assert.False(Find(Poker + "/ListPrice0").activeSelf);
            Assert.Equal(1000, Host.Sfs.Requests.Last(r => r.Cmd == "MINI_POKER_GET_STATE").Params.GetDouble("mucCuoc"));
            Run("call " + Poker + " AutoBtn @" + Poker + "/checkAuto");
            Run("run 7");   // ticks at 0, 3 (still spinning: skipped) and 6
            Run("call " + Poker + " AutoBtn @" + Poker + "/checkAuto");
            Run("run 4");
            // Only the ticks at 0 and 6 send a request, and the second AutoBtn call at 7 s stops
            // the loop, so the extra 4 s adds nothing and the count stays at 2.
            Assert.Equal(2, Sent("MINI_POKER_QUAY"));
            // The auto spins keep the level chosen earlier, so the last request still carries
            // 1000.
            Assert.Equal(1000, Host.Sfs.Requests.Last(r => r.Cmd == "MINI_POKER_QUAY").Params.GetDouble("mucCuoc"));
            Run("call " + Poker + " Btn_ThanhTichOnclick @" + Poker + "/ThanhTich");
            Run("run 0.5");
            // Printed looks through the host's output, where each HTTP request line is logged.
            Assert.True(Printed("GET /blaze/leader-board/get-top-winners-poker-mini"));
            Assert.Equal("hung99", Txt(Poker + "/XepHangPanel/XepHangUser/Text1"));
            Assert.Equal("3,000,000 Xu", Txt(Poker + "/XepHangPanel/XepHangUser/Text3"));
            Run("call " + Poker + " Btn_HuongDanOnclick @" + Poker + "/HuongDan");
            string guide = Txt(Poker + "/huongdanPoker");
            // Row 4 of the guide, split on newlines, is expected to hold the name followed by a
            // tab and then its factor.
            Assert.Contains("Thùng Phá Sảnh\t", guide.Split('\n')[4]);
            Assert.EndsWith("x400", guide.Split('\n')[4].TrimEnd());   // a top factor of 0 reads 400
            Assert.EndsWith("x100", guide.Split('\n')[6].TrimEnd());
        }

        // not enough money, close, the other one opens
        [Fact]
        public void NotEnoughMoneyThenCloseAndOpenTheOther()
        {
            Home();
            Run("call HUDCanvas/HUD Poker_OnClick");
            Run("run 1");
            // The pushed change leaves the balance too low for the bet, so the next Quay must show
            // the alert and send nothing.
            Run("push PLAYER_CHANGE_CASH {\"userCashAffect\": 100}");
            Run("run 0.5");
            Run("call " + Poker + " Quay");
            Run("run 0.5");
            Assert.Equal(0, Sent("MINI_POKER_QUAY"));
            Assert.StartsWith("Số tiền còn lại của bạn không đủ!", Alert);
            Run("call " + Poker + " BtnCloseClick");
            Run("call HUDCanvas/HUD BaCay_OnClick");
            Run("run 1");
            // Opening BaCay is expected to leave the closed Poker window hidden.
            Assert.False(Find(Poker).activeSelf);
            Assert.True(Find(BaCay).activeSelf);
            Run("call " + BaCay + " AutoBtn @" + BaCay + "/CheckAuToSpinImage");   // auto-spin stops at once
            Run("run 4");
            Assert.Equal(0, Sent("MINI_BA_CAY_QUAY"));
            Assert.False(Find(BaCay + "/CheckAuToSpinImage").activeSelf);
        }

        [Fact]
        public void ThreeCardsSpinBetLevelTopWinnersAndGuide()
        {
            Home();
            Run("call HUDCanvas/HUD BaCay_OnClick");
            Run("run 1");
            Run("call " + BaCay + " BtnMucTien 1");
            Run("run 0.5");
            Assert.True(Find(BaCay + "/ListPrice1").activeSelf);
            Run("call " + BaCay + " Quay");
            Run("run 0.5");
            Run("call " + BaCay + " Quay");
            // A level picked during a spin must be ignored, which is why the request below still
            // carries 500 rather than the level-2 amount.
            Run("call " + BaCay + " BtnMucTien 2");   // bet locked while spinning
            Run("run 2.2");
            Assert.Equal(1, Sent("MINI_BA_CAY_QUAY"));
            Assert.Equal(500, Host.Sfs.Requests.Last(r => r.Cmd == "MINI_BA_CAY_QUAY").Params.GetDouble("mucCuoc"));
            // The three card values are read in slot order; only card 0 is checked for its picture
            // sprite.
            Assert.Equal(new[] { "atden", "5den", "11den" }, Enumerable.Range(0, 3).Select(i => Sprite(BaCay + "/cardNumber" + i + "/GiaTri")));
            Assert.Equal("bichto", Sprite(BaCay + "/cardNumber0/HinhDaiDien"));
            Assert.Equal("+600", Txt(BaCay + "/coinReceived"));
            Assert.Equal("800,100", Txt(BaCay + "/HuTxt"));
            Run("call " + BaCay + " BtnThanhTich_OnCLick");
            Run("call " + BaCay + " BtnHuongDan_Onclick");
            Run("run 0.5");
            Assert.Equal("minh_t", Txt(BaCay + "/XepHangPanel/Mini3CayXepHang/Text1"));
            Assert.EndsWith("x50", Txt(BaCay + "/huongDan3Cay").Split('\n')[4].TrimEnd());
            Run("call " + BaCay + " BtnBack_Onclick @" + BaCay + "/ThanhTich");
            Run("run 0.1");
            // Going back from the top-winners panel removes every row it had added.
            Assert.Equal(0, Find(BaCay + "/XepHangPanel").transform.childCount);
            Run("call " + BaCay + " BtnCloseClick");
            Run("call HUDCanvas/HUD BaCay_OnClick");   // reopened at 200: that level's jackpot updates reach the text
            Run("run 1");
            // The TAG names the 200 level's jackpot text, so this update only reaches HuTxt if
            // reopening really reset the level to 200.
            Run("push GLOBAL_MESSAGE {\"type\":\"UPDATE_CASH\",\"userCashAffect\":5000,\"miniGame\":1,\"TAG\":\"txtHuMini3Cay_200\"}");
            Run("run 3");
            Assert.Equal("805,000", Txt(BaCay + "/HuTxt"));
        }

        // a spin the server turns down shows its message, not the last spin's win
        [Fact]
        public void ThreeCardsSpinTurnedDownShowsTheServerMessage()
        {
            // The test uses its own copied folder because it rewrites a reply file in that folder
            // halfway through.
            string data = Data();
            Home(data);
            Run("call HUDCanvas/HUD BaCay_OnClick");
            Run("run 1");
            Run("call " + BaCay + " Quay");
            Run("run 4");
            // The reply is replaced only after the first spin has finished, so the first spin wins
            // normally and only the second is refused; the refusal must not bring back the first
            // spin's win.
            File.WriteAllText(Path.Combine(data, "sfs", "MINI_BA_CAY_QUAY.json"), "{\"cmd\":\"MINI_BA_CAY_KQ\",\"params\":{\"statusMini\":false,\"message\":\"Hệ thống bận\"}}");
            Run("call " + BaCay + " Quay");
            Run("run 2.2");
            Assert.Equal("Hệ thống bận", Alert);
            Assert.False(Find(BaCay + "/coinReceived").activeSelf);
            // A state push that has statusMini false is expected to show its message in the same
            // alert box.
            Run("push MINI_BA_CAY_GET_STATE {\"statusMini\":false,\"message\":\"Bảo trì\"}");
            Run("run 0.1");
            Assert.Equal("Bảo trì", Alert);
        }

        [Fact]
        public void LuckyWheelTurnsToReplyNumberAndShowsPrize()
        {
            Home();
            Run("call HUDCanvas/HUD LoadVongQuayDialog");
            Run("run 0.5");
            Run("call " + Wheel + " ButtonSelect");
            Run("run 1");
            Run("call " + Wheel + " ButtonSelect");   // spinning already
            Run("run 8");
            Assert.Equal(1, Sent("VQMM_QUAY"));
            // The wheel is expected to stop at 90 degrees around z, compared to two decimal
            // places.
            Assert.Equal(90f, Find(Wheel + "/LuckyLoop").transform.localEulerAngles.z, 2);
            Assert.Equal("20.000 Xèng", Txt(Wheel + "/txtCardxu"));
            Assert.Equal("Bạn đã quay được 20.000 Xu", Txt(Wheel + "/txtTbxu"));
            Assert.True(Find(Wheel + "/panelTB").activeSelf);
            Assert.Equal("1", Txt("HUDCanvas/notiIconVongQuay/Text"));
            // ButtonNext hides the prize panel at once, and the next 8 s let a second spin send
            // its request.
            Run("call " + Wheel + " ButtonNext");   // spin again
            Assert.False(Find(Wheel + "/panelTB").activeSelf);
            Run("run 8");
            Assert.Equal(2, Sent("VQMM_QUAY"));
            Run("call " + Wheel + " ButtonBackClick");
            Assert.False(Find(Wheel).activeSelf);
        }

        // no turns left: the server's message; the next press asks the server again (turns may have come back)
        [Fact]
        public void LuckyWheelWithoutTurnsShowsMessageAndAsksAgainOnTheNextPress()
        {
            // The reply file is replaced before boot, so every wheel spin in this test gets the
            // no-turns answer.
            Home(Data(("sfs/VQMM_QUAY.json", "{\"cmd\":\"VQMM_KQ\",\"params\":{\"soLuotQuay\":0,\"message\":\"Bạn đã hết lượt quay\"}}")));
            Run("call HUDCanvas/HUD LoadVongQuayDialog");
            Run("run 0.5");
            Run("call " + Wheel + " ButtonSelect");
            Run("run 3");
            Assert.Equal("Bạn đã hết lượt quay", Alert);
            // The prize text stays empty because the no-turns reply carries no prize.
            Assert.Equal("", Txt(Wheel + "/txtCardxu"));
            Run("call " + Wheel + " ButtonSelect");
            Run("run 1");
            // Both presses reach the server: the no-turns reply does not block later presses.
            Assert.Equal(2, Sent("VQMM_QUAY"));
        }

        [Fact]
        public void FloatingMenuFromLobbyTogglesDragsOpensGamesAndGoesBack()
        {
            const string M = "GameMiniCanvas/MiniGameManager";
            Home();
            Run("load Lobby");
            Run("run 2");
            Run("load Lobby");   // created once, kept
            Run("run 2");
            // The second load must reuse the canvas made by the first one, so exactly one root is
            // named GameMiniCanvas.
            Assert.Single(Engine.Roots, r => r.name == "GameMiniCanvas");
            Run("call " + M + " Menu_OnClick");
            // Two clicks open and then close the menu, so after the animation its x scale is back
            // to 0.
            Run("call " + M + " Menu_OnClick");
            Run("run 0.5");
            Assert.Equal(0f, Find(M + "/MenuDetail").transform.localScale.x);
            Run("call " + M + " Menu_OnBeginDrag");
            // The mouse is moved far past the right edge and below the bottom, and the drag is
            // expected to clamp the menu to (1230, 50).
            Run("mouse 5000 -20");
            Run("call " + M + " Menu_OnDrag");
            Run("call " + M + " Menu_OnClick");   // the click that ends a drag does not toggle
            Run("run 0.5");
            Assert.Equal(new Vector3(1230, 50, 0), Find(M).transform.position);   // clamped to the screen
            Assert.Equal(0f, Find(M + "/MenuDetail").transform.localScale.x);
            Run("call " + M + " Menu_OnClick");
            Run("run 0.5");
            Assert.Equal(1f, Find(M + "/MenuDetail").transform.localScale.x);
            // Five menu handlers are called in a row, with no wait between them; the asserts after
            // the one-second wait check that each window they open is active under GameMiniCanvas.
            Run("call " + M + " Chat_OnClick");
            Run("call " + M + " TheCao_OnClick");
            Run("call " + M + " setting_Click");
            Run("call " + M + " ranking_Click");
            Run("call " + M + " taiXiuOnClick");
            Run("run 1");
            Assert.True(Find("GameMiniCanvas/TaixiuMini").activeSelf);
            Assert.True(Find("GameMiniCanvas/objPokerMini").activeSelf);
            Assert.True(Find("GameMiniCanvas/obj3CayMini").activeSelf);
            Assert.Equal("500", Txt("GameMiniCanvas/obj3CayMini/ListButton1"));
            Assert.True(Find("GameMiniCanvas/RankingDialog").activeSelf);
            // The settings window is found by its tag, and its first child is the part that must
            // be shown.
            Assert.True(GameObject.FindGameObjectWithTag("SettingControl").transform.GetChild(0).gameObject.activeSelf);
            Run("call " + M + " LogoutClick");   // card-table lobby: back to the slot lobby
            Run("run 3");
            Assert.Equal("SlotLobby", Engine.ActiveScene);
            Run("call " + M + " LogoutClick");   // slot lobby: back home
            Run("run 3");
            Assert.Equal("Games", Engine.ActiveScene);
        }

        // with mini games switched off by the server, the lobby does not show the menu
        [Fact]
        public void FloatingMenuNotCreatedWhenMiniGamesOff()
        {
            string data = Data();
            string login = Path.Combine(data, "sfs", "LOGIN.json"), text = File.ReadAllText(login);
            // The replacement needs the sample's exact spacing; if the text differs, nothing
            // changes, the menu still appears and the assert fails.
            File.WriteAllText(login, text.Replace("\"mini_enable\", \"value\": \"1\"", "\"mini_enable\", \"value\": \"0\""));
            Home(data);
            Run("load Lobby");
            Run("run 2");
            Assert.DoesNotContain(Engine.Roots, r => r.name == "GameMiniCanvas");
        }
    }
}
