// Tai Xiu: the mini game, the old manager and the ranking, as the player joins them.
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class TaiXiuTests
    {
        /// <summary>
        /// Path of the Tai Xiu window under the HUD; the Do helper turns the "TX" shorthand into
        /// this path.
        /// </summary>
        const string P = "HUDCanvas/TaixiuMini";
        /// <summary>
        /// The push command is left without its closing brace, so each use appends "}" or more
        /// fields first, as the old-manager test does with the dice list.
        /// </summary>
        const string CanCua = "push MINI_TAI_XIU_CAN_CUA {\"statusMini\":true,\"message\":\"Chờ cân cửa\",\"timeRemain\":5,\"gameState\":2";

        /// <summary>
        /// Hides Play.Txt in this class, so a bare name here is a child of the Tai Xiu window; full
        /// paths go through Get instead.
        /// </summary>
        static string Txt(string name) { return Get<Text>(P + "/" + name).text; }
        static void Open() { Home(); Run("call HUDCanvas/HUD taiXiuOnClick"); Run("run 1"); }
        /// <summary>
        /// Every "TX " and "TX/" in a line is rewritten, including any that appear inside pushed
        /// JSON.
        /// </summary>
        static void Do(params string[] lines) { foreach (string l in lines) Run(l.Replace("TX ", P + " ").Replace("TX/", P + "/")); }
        /// <summary>
        /// Params of each bet request, in the order they were sent; Single in the asserts then
        /// checks that exactly one bet went out.
        /// </summary>
        static Sfs2X.Entities.Data.ISFSObject[] Bets() { return Host.Sfs.Requests.Where(r => r.Cmd == "MINI_TAI_XIU_DAT_CUOC").Select(r => r.Params).ToArray(); }

        [Fact]
        public void RoundRunsFromSyncToResult()
        {
            Open();
            Assert.Equal("1,000", Get<Text>(P + "/ListBtnCuoc0/Text").text);
            Assert.Equal(("120,000", "8", "3"), (Txt("SoTienTatCaBetTaiTxt"), Txt("TongSoUserXiuTxt"), Txt("lichSuTaiTxt")));
            Assert.Equal("taiImage", Get<Image>(P + "/ListHistory0").sprite.name);
            // Chips put on side 2 and then cancelled leave that side's stake at 0 and bring its
            // bet button back.
            Do("call TX Btn_Cuoc_Tai_Xiu 2", "click TX/ListBtnCuoc2", "call TX Btn_HuyCUoc", "run 1");
            Assert.Equal("0", Txt("SoTienUserBetXiuTxt"));
            Assert.True(Find(P + "/btnCuocXiu").activeSelf);
            // Chip 0 reads 1,000, so the asserted 6,000 means chip 1 is worth 5,000; both chips
            // are confirmed together as one request on side 1.
            Do("call TX Btn_Cuoc_Tai_Xiu 1", "click TX/ListBtnCuoc0", "click TX/ListBtnCuoc1", "call TX btn_XacNhanOnClick", "run 1");
            Assert.Equal((6000.0, 1), (Bets().Single().GetDouble("mucCuoc"), Bets().Single().GetInt("kieuCuoc")));
            Assert.Equal("6,000", Txt("SoTienUserBetTaiTxt"));
            // After balancing, the pushed refund leaves 4,000 of the 6,000 stake, and the chip
            // buttons are locked.
            Do(CanCua + "}", "run 0.5", "push MINI_TAI_XIU_TRA_TIEN_CAN_CUA {\"statusMini\":true,\"totalBet\":4000,\"kieuCuoc\":1}", "run 0.5");
            Assert.False(Get<Button>(P + "/ListBtnCuoc0").interactable);
            Assert.Equal("4,000", Txt("SoTienUserBetTaiTxt"));
            Do("push MINI_TAI_XIU_KQ {\"statusMini\":true,\"kieuCuoc\":1,\"MiniTaiXiuDices\":[3,4,5],\"MiniTaiXiuHistory\":[12,5,9,15,11,3],\"userCashAffect\":7840}", "run 2.5");
            // Each dice animator is expected to end in the state named after its value.
            Assert.Equal("Dice3 Dice4 Dice5", string.Join(" ", Enumerable.Range(0, 3).Select(i => Get<Animator>(P + "/ScoreAnimation" + i).lastState)));
            Assert.Equal("7,840", Txt("coinReceived"));
            // The last history slot, ListHistory5, follows the sixth entry of the pushed history.
            Assert.Equal("xiuImage", Get<Image>(P + "/ListHistory5").sprite.name);
            Do("push MINI_TAI_XIU_START {\"statusMini\":true,\"timeRemain\":60,\"gameState\":1}", "run 0.1");
            // A new round clears the stake and unlocks the chips, and 0.1 s after a 60 s start the
            // timer shows 59, so the shown time is rounded down.
            Assert.Equal(("0", "59", true), (Txt("SoTienUserBetTaiTxt"), Txt("TimeDown"), Get<Button>(P + "/ListBtnCuoc0").interactable));
        }

        // a chip with no side, a stake above the balance, a confirm after betting closed
        [Fact]
        public void BetsNeedASideStopAtTheBalanceAndCloseWithBalancing()
        {
            Open();
            Do("click TX/ListBtnCuoc0", "run 0.35");
            // A chip clicked before any side is picked turns the Tai logo red and does not show
            // the confirm button.
            Assert.Equal(new Color(1, 0, 0, 1), Get<Image>(P + "/TaiLogoIma").color);
            Assert.False(Find(P + "/BtnXacNhan0").activeSelf);
            Do("call TX Btn_Cuoc_Tai_Xiu 1", "click TX/ListBtnCuoc6", "call TX btn_XacNhanOnClick", "run 0.1");
            // 50,000 is the capped amount the request must carry, not the chip's own value.
            Assert.Equal(50000, Bets().Single().GetDouble("mucCuoc"));
            // A chip picked before balancing and confirmed after it sends nothing, so the single
            // earlier bet stays the only one.
            Do("click TX/ListBtnCuoc0", CanCua + "}", "run 0.1", "call TX btn_XacNhanOnClick", "run 0.1");
            Assert.Single(Bets());
        }

        // the pending chips of the side left are dropped
        [Fact]
        public void SwitchingSideDropsThePendingChips()
        {
            Open();
            Do("call TX Btn_Cuoc_Tai_Xiu 1", "click TX/ListBtnCuoc1", "call TX Btn_Cuoc_Tai_Xiu 2", "click TX/ListBtnCuoc0", "call TX btn_XacNhanOnClick", "run 0.1");
            // The chip put on side 1 is dropped when side 2 is picked, so only the 1,000 chip
            // placed on side 2 is sent.
            Assert.Equal((1000.0, 2), (Bets().Single().GetDouble("mucCuoc"), Bets().Single().GetInt("kieuCuoc")));
        }

        // the bar's move ends, so it stays at half once betting closes
        [Fact]
        public void BarStaysAtHalfAfterBalancing()
        {
            Open();
            // The bar starts at 0.4 from the sample's totals and is compared to three decimal
            // places.
            Assert.Equal(0.4f, Get<Image>(P + "/LoadBar_TaiXiu").fillAmount, 3);
            Do(CanCua + "}", "run 2");
            Assert.Equal(0.5f, Get<Image>(P + "/LoadBar_TaiXiu").fillAmount, 3);
        }

        [Fact]
        public void TopWinnersMarkJackpotsAndPanelDragsAndCloses()
        {
            Open();
            // The pointer moves by (100, 50) between OnPointerDown and the drag, and the window is
            // expected to end up at (255, 50, 0).
            Do("call TX LoadTopUser", "run 0.5", "mouse 700 400", "call TX OnPointerDown", "mouse 800 450", "call TX Panel_OnDrag");
            Assert.True(Printed("leader-board/get-top-slot-winners ?gameType=SLOT_TaiXiuMini&size=20"));
            Text[] won = Find(P + "/panelTopUser").GetComponentsInChildren<Text>().Where(t => t.name == "txtThang").ToArray();
            // A win that hit the jackpot gets a second line added after its amount; an ordinary
            // win is shown as its amount only.
            Assert.Equal(new[] { "19,600", "2,500,000\n Nổ Hũ" }, won.Select(t => t.text));
            Assert.Equal(new Vector3(255, 50, 0), Find(P).transform.localPosition);
            Do("call TX Btn_Close @" + P, "run 0.1");
            Assert.False(Find(P).activeSelf);
            // Closing the window leaves the HUD at full scale.
            Assert.Equal(Vector3.one, Find("HUDCanvas/HUD").transform.localScale);
        }

        // the result dialog comes with the result only, not at balancing
        [Fact]
        public void OldManagerSendsItsBetAndShowsTheResult()
        {
            Home();
            Do("call HUDCanvas/TaiXiuManager ShowPopup", "run 0.5", "call HUDCanvas/TaiXiuManager DatCuoc_OnClick",
                CanCua + ",\"MiniTaiXiuDices\":[6,6,6]}", "run 0.5");
            Assert.True(Printed("Muc cuoc toi da: 1000000"));
            Assert.Equal((100.0, 1), (Bets().Single().GetDouble("mucCuoc"), Bets().Single().GetInt("kieuCuoc")));
            Assert.False(Find("HUDCanvas/ModalPanel/modalPanelObject").activeSelf);
            Do("push MINI_TAI_XIU_KQ {\"statusMini\":true,\"MiniTaiXiuDices\":[1,2,4]}", "run 0.5");
            // The dialog shows the side, then each die value followed by ", ", including a
            // trailing one.
            Assert.Equal("XỈU\n1, 2, 4, ", Get<Text>("HUDCanvas/ModalPanel/modalPanelObject/Box/alertText").text);
        }

        [Fact]
        public void RankingPadsTenRowsWithMedalsAndClosesOnTheBackdrop()
        {
            Home();
            Do("call HUDCanvas/TaiXiuRank Show [{\"displayName\":\"An\",\"userAvatar\":\"1\",\"userCashAffect\":1234567.6},{\"displayName\":\"Binh\",\"userCashAffect\":5}]", "run 0.5");
            Transform rows = Find("HUDCanvas/TaiXiuRank/goRankContent/Content").transform;
            // Two entries are padded to ten rows, and the missing names show as dashes.
            Assert.Equal(10, rows.childCount);
            Assert.Equal(new[] { "An", "Binh", "------", "------" }, Enumerable.Range(0, 4).Select(i => rows.GetChild(i).GetChild(2).GetComponent<Text>().text));
            // 1,234,567.6 is rounded to the nearest unit and shown as 1,234,568.
            Assert.Equal("1,234,568", rows.GetChild(0).GetChild(3).GetComponent<Text>().text);
            // The third row keeps a medal sprite even though it is a padding row, while the fourth
            // row's image is turned off.
            Assert.Equal("ppup-xephang-3", rows.GetChild(2).GetChild(0).GetComponent<Image>().sprite.name);
            Assert.False(rows.GetChild(3).GetChild(0).GetComponent<Image>().enabled);
            // Close_OnClick checks the pointer position: at (10, 10) the panel stays open, and at
            // (500, 300) it closes.
            Do("mouse 10 10", "call HUDCanvas/TaiXiuRank Close_OnClick", "run 0.5");
            Assert.True(Find("HUDCanvas/TaiXiuRank/goRankPanel").activeSelf);
            Do("mouse 500 300", "call HUDCanvas/TaiXiuRank Close_OnClick", "run 0.5");
            Assert.False(Find("HUDCanvas/TaiXiuRank/goRankPanel").activeSelf);
        }
    }
}
