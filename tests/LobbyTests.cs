// The slot lobby, the card-table lobby, creating and joining tables.
using System.Linq;
using Player;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The tests check lobby lists, SFS requests and alerts through the shared Host, and most of
    /// them start from Lobby.
    /// </summary>
    public class LobbyTests
    {
        /// <summary>
        /// The tile container names each tile by its room id; negative names are template tiles
        /// with no live room.
        /// </summary>
        const string Tables = "LobbyController/PanelTableList";
        /// <summary>
        /// Params of the newest SFS request with that command; Enumerable.Last throws when none was
        /// sent.
        /// </summary>
        static Sfs2X.Entities.Data.ISFSObject Last(string cmd) { return Host.Sfs.Requests.Last(r => r.Cmd == cmd).Params; }
        /// <summary>
        /// Child names in sibling order, so array comparisons check the order on screen.
        /// </summary>
        static string[] Names(string path) { return Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray(); }

        /// <summary>
        /// Reaches home, loads Lobby and gives it half a second to subscribe to a group and fill
        /// the list.
        /// </summary>
        static void Lobby()
        {
            Home();
            Run("load Lobby");
            Run("run 0.5");
        }

        [Fact]
        public void SlotTileOpensSlotLobbyWithBetsJarsBadgeAndPlaysTheChosenBet()
        {
            // A jackpot event with x3 on Diamond at bet 1000; startTime 0 and endTime 9e15 keep it
            // running throughout.
            Home(WithLogin(Data(), "jackpotEvent", "[{\"roomName\":\"Diamond\",\"betCoin\":1000,\"value\":3,\"startTime\":0,\"endTime\":9e15}]"));   // x3 on Diamond's second bet
            Run("pref is_login_play_now 0");
            Run("call GameController/PanelGameList/GameIcon[0] Click");
            Run("run 3");
            Assert.Equal("SlotLobby", Engine.ActiveScene);
            Assert.Equal("Slot", Last("LOGIN").GetUtfString("zoneName"));
            Assert.Equal("Diamond", Last("JOIN_ROOM").GetUtfString("id"));
            // Bet 1000 is the second bet: its text is mucCuocTxt2 but its badge is listAniHu1, so
            // the badge list counts from 0 and the text names from 1.
            Assert.Equal("1,000", Txt("SlotLobby/mucCuocTxt2"));
            Assert.Equal("5,000,000", Txt("SlotLobby/huCuoc3"));
            Assert.True(On("SlotLobby/listAniHu1") && !On("SlotLobby/listAniHu0"));
            Assert.Equal("listImgAniHu1", Get<Image>("SlotLobby/listAniHu1").sprite.name);
            // The Jar push carries its values as a JSON string, and the second value, 1,200,000,
            // fills huCuoc2.
            Run("push Jar {\"Jar\":\"[600000,1200000,6000000]\"}");
            Run("run 1");
            Assert.Equal("1,200,000", Txt("SlotLobby/huCuoc2"));
            // Entering picks bet 1000 and carries the jar value from the push rather than the
            // starting one.
            Run("call SlotLobby Click 2");
            Run("run 2");
            Assert.Equal("Diamond", Engine.ActiveScene);
            Assert.Equal(1000, StaticData.MUC_CUOC);
            Assert.Equal(1200000, StaticData.JAR_VALUE_ONLOAD);
        }

        [Fact]
        public void LobbyWithoutLoginCodeGoesBackToGames()
        {
            // Boot gives no game-server login, so the lobby sends the player back to Games before
            // asking for game info.
            Boot();
            Run("load Lobby");
            Run("run 1");
            Assert.Equal("Games", Engine.ActiveScene);
            Assert.DoesNotContain(Host.Sfs.Requests, r => r.Cmd == "GET_GAME_INFO");
        }

        [Fact]
        public void LobbyListsGroupTabsAndTemplatesWithOwnIdsThenLiveRoomsSorted()
        {
            Lobby();
            // The current group's tab is disabled, and the lobby subscribes to that group.
            Assert.False(Get<Button>("LobbyController/TabSelectRoom/tlmn_100").interactable);
            Assert.Equal("Bàn 1K", Txt("LobbyController/TabSelectRoom/tlmn_1k/Text"));
            Assert.Equal("tlmn_100", Last("SUBSCRIBE_ROOM_GROUP").GetUtfString("groupId"));
            Assert.Equal(new[] { "12", "-2", "-3", "13" }, Names(Tables));   // the group's live rooms; the free room 12 took the first 100 template
            Assert.Equal(-2, Get<TableIcon>(Tables + "/-2").Setting.id);
            Assert.Equal("2/4", Txt(Tables + "/12/txtNumberOfPlayer"));
            // Adds room 14 at stake 300 with 3 of 4 seats filled; after sorting it comes ahead of
            // rooms 13 and 12.
            Run("push event ROOM_ADD {\"room\":{\"id\":14,\"groupId\":\"tlmn_100\",\"maxUsers\":4,\"variables\":{\"cash\":300,\"roomMinCash\":3000,\"totalUser\":3,\"currencyCode\":\"RUB\"}}}");
            Run("run 0.1");
            Run("call LobbyController SortClick");
            Assert.Equal(new[] { "-3", "14", "13", "-2", "12" }, Names(Tables));   // equal stakes keep no set order
            Assert.Equal(StaticData.baseUser.balances.RUB, Last("SET_USER_VARIABLES").GetDouble("UserCash"));   // the player's own cash, not a fixed one
            // Changing tab unsubscribes the old group before the new group's templates are shown.
            Run("click LobbyController/TabSelectRoom/tlmn_1k");
            Run("run 0.1");
            Assert.Equal("tlmn_100", Last("UNSUBSCRIBE_ROOM_GROUP").GetUtfString("groupId"));
            Assert.Equal("1,000 Xu", Txt(Tables + "/-1/txtCash"));
            Run("click LobbyController/TabSelectRoom/tlmn_100");
            Run("run 0.1");
            Assert.Equal("1/4", Txt(Tables + "/13/txtNumberOfPlayer"));   // subscribed again
            // Removing room 13 brings template -4 back in its place.
            Run("push event ROOM_REMOVE {\"room\":{\"id\":13,\"groupId\":\"tlmn_100\"}}");
            Run("run 0.1");
            Assert.Equal(new[] { "12", "-2", "-3", "-4" }, Names(Tables));   // the last 200 table turns back into an empty one
        }

        [Fact]
        public void JoinRefusedForMoneyOffersTopUp()
        {
            Lobby();
            // statusCode 1 means too little money, so btn2 of the alert becomes the top-up button.
            Run("push USER_JOIN_ROOM {\"status\":false,\"statusCode\":1,\"message\":\"Bạn không đủ tiền.\"}");
            Run("run 0.5");
            Assert.Equal("Nạp Tiền", Txt(Box + "bottomPanel/btn2/Text"));
            Run("click " + Box + "bottomPanel/btn2");
            Assert.True(On("LobbyController/napTien"));
        }

        [Fact]
        public void PasswordRequiredAsksAndRetriesTheRoomWithIt()
        {
            Lobby();
            // The push names the room as roomID, and the retry sends it as roomid together with
            // the typed password.
            Run("push USER_JOIN_ROOM {\"status\":false,\"passwordrequire\":true,\"roomID\":13}");
            Run("run 0.1");
            Run("type ModalInputRoomPassword/inputPassword abc");
            Run("click ModalInputRoomPassword/btnRight");
            Assert.Equal(13, Last("USER_JOIN_ROOM").GetInt("roomid"));
            Assert.Equal("abc", Last("USER_JOIN_ROOM").GetUtfString("password"));
        }

        // the dialog opened twice lists each offer once
        [Fact]
        public void CreateTableOffersListsStoresTheChoiceAndJoinsTheNewTable()
        {
            Lobby();
            Run("call LobbyController btnCreateTable");
            Run("run 0.1");
            Run("call LobbyController btnCreateTable");
            Run("run 0.1");
            const string P = "LobbyController/taobanPannel/";
            Assert.True(On(P + "panelMoneyCash"));
            // Counts stay at three stakes, three seat counts and one option even though the dialog
            // opened twice; the third seat entry reads 4.
            Assert.Equal(3, Find(P + "panelMoneyCash").transform.childCount);
            Assert.Equal(3, Find(P + "scrollSoNguoi/panelNunberPeople").transform.childCount);
            Assert.Equal(1, Find(P + "containerCheckbox/panelCheckBox").transform.childCount);
            Assert.Equal("4", Txt(P + "scrollSoNguoi/panelNunberPeople/itemSoLuongNguoi[2]/Text"));
            Assert.Equal("Đánh nhanh", Txt(P + "containerCheckbox/panelCheckBox/itemChon/Text"));
            // Choosing the second stake stores 500 in SoXu and clears the first stake's selection
            // mark.
            Run("call " + P + "panelMoneyCash/itemSoTienCuoc[1] SetXu");
            Assert.Equal(500, PlayerPrefs.GetInt("SoXu"));
            Assert.False(On(P + "panelMoneyCash/itemSoTienCuoc[0]/imgSelect"));
            // Ticking the single option sends extval as [true], beside the chosen 500 stake and 4
            // seats.
            Run("click " + P + "containerCheckbox/panelCheckBox/itemChon/itemCheck");
            Run("call LobbyController TaoBan");
            var create = Last("CREATE_TABLE");
            Assert.Equal(500, create.GetDouble("roomcash"));
            Assert.Equal(4, create.GetInt("maxuser"));
            Assert.Equal(new[] { true }, create.GetBoolArray("extval"));
            Run("run 0.1");
            // The new table comes back as room 7, the join follows it and the create panel closes.
            Assert.Equal(7, Last("USER_JOIN_ROOM").GetInt("roomid"));
            Assert.False(On(P.TrimEnd('/')));
            // A prepare push without options hides the checkbox block, and the next create leaves
            // out extkey.
            Run("push CREATE_TABLE_PREPARE {\"status\":true,\"roomMoneyCash\":[100],\"roomMaxUser\":4}");   // no options
            Run("run 0.1");
            Assert.True(On(P.TrimEnd('/')) && !On(P + "containerCheckbox"));
            Run("call LobbyController TaoBan");
            Assert.False(Last("CREATE_TABLE").ContainsKey("extkey"));
        }

        [Fact]
        public void TileJoinNeedsMoneyThenSeatsAutomaticallyOrAsksThePassword()
        {
            Lobby();
            // A template tile asks for a random seat at its stake of 100 instead of a room id.
            Run("call " + Tables + "/-2 Join");
            Assert.True(Last("USER_JOIN_ROOM").GetBool("isplayrandom"));
            Assert.Equal(100, Last("USER_JOIN_ROOM").GetDouble("roomcash"));
            Run("call " + Tables + "/13 Join");
            Run("type ModalInputRoomPassword/inputPassword pw");
            Run("click ModalInputRoomPassword/btnRight");
            Assert.Equal("pw", Last("USER_JOIN_ROOM").GetUtfString("password"));
            // Counts the sends so far, so the later check only looks at requests made after it.
            int sent = Host.Sfs.Requests.Count;
            Run("click LobbyController/TabSelectRoom/tlmn_1k");
            Run("run 0.1");
            Run("call " + Tables + "/-1 Join");   // min_cash 100000 above the 50000 balance
            Run("run 0.5");
            Assert.Equal("Bạn không đủ tiền vào bàn.", Txt(Box + "alertText"));
            Assert.DoesNotContain(Host.Sfs.Requests.Skip(sent), r => r.Cmd == "USER_JOIN_ROOM");
            Run("click " + Box + "bottomPanel/btn2");
            Assert.True(On("LobbyController/napTien"));
        }

        [Fact]
        public void OldStakeAndSeatButtonsStoreOnlyListedValues()
        {
            Lobby();
            const string P = "LobbyController/taobanPannel";
            // 50 and 6 are kept while 30 and 5 are dropped, so the stored values are only those on
            // the button lists.
            Run("call " + P + " SetXu 50");
            Run("call " + P + " SetXu 30");
            Run("call " + P + " SetNguoi 6");
            Run("call " + P + " SetNguoi 5");
            Assert.Equal(50, PlayerPrefs.GetInt("SoXu"));
            Assert.Equal(6, PlayerPrefs.GetInt("SoLuongNguoi"));
        }
    }
}
