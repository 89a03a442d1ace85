// The HUD's other dialogs: events, gift codes, friends and support, top winners, deposit history, message dialog, keyboard.
using System;
using System.IO;
using System.Linq;
using Player;
using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Path of the shared modal dialog; the tests check whether it shows through On.
        /// </summary>
        const string Dlg = "HUDCanvas/ModalPanel/modalPanelObject";
        static int Kids(string path) { return Find(path).transform.childCount; }
        /// <summary>
        /// Query string of the latest HTTP request to the path; the gift-code test also calls it
        /// before any such request and expects null.
        /// </summary>
        static string Query(string path) { return Host.Http.Requests.LastOrDefault(r => r.Path == path).Query; }

        [Fact]
        public void EventGalleryOpensDetailByIndexAndByIdGoesBackAndCloses()
        {
            Home();
            Run("call HUDCanvas/HUD btnEventOnClick");
            Run("run 1");
            Assert.Equal(2, Kids("HUDCanvas/EventDialog/ListItem"));
            Assert.Equal("Nhân đôi Xu khi nạp thẻ trong giờ vàng", Txt("HUDCanvas/EventDialog/ListItem/EventItem/txtContentEvent"));
            // Index 1 opens the second event's detail and swaps the list for the back button.
            Run("call HUDCanvas/EventDialog ItemOnClick 1");
            Assert.Equal("Nạp thẻ", Txt("HUDCanvas/EventDialog/ListItemDetail/EventItemDetail/txtTitelDetail"));
            Assert.True(On("HUDCanvas/EventDialog/back") && !On("HUDCanvas/EventDialog/goEventItem"));
            // Back empties the detail list after a short delay and shows the list again.
            Run("call HUDCanvas/EventDialog backOnClick");
            Run("run 0.1");
            Assert.Equal(0, Kids("HUDCanvas/EventDialog/ListItemDetail"));
            Assert.True(On("HUDCanvas/EventDialog/goEventItem") && !On("HUDCanvas/EventDialog/back"));
            // An unknown id changes nothing: the list stays shown.
            Run("call HUDCanvas/HUD LoadEventDetail nope");
            Assert.True(On("HUDCanvas/EventDialog/goEventItem"));
            // Opened by id from the HUD, the detail shows neither the back button nor the list.
            Run("call HUDCanvas/HUD LoadEventDetail ev1");
            Assert.Equal("Giờ Vàng", Txt("HUDCanvas/EventDialog/ListItemDetail/EventItemDetail/txtTitelDetail"));
            Assert.False(On("HUDCanvas/EventDialog/back") || On("HUDCanvas/EventDialog/goEventItem"));
            // Closing clears both lists and hides the dialog.
            Run("call HUDCanvas/EventDialog CLoseOnClick");
            Run("run 0.1");
            Assert.Equal(0, Kids("HUDCanvas/EventDialog/ListItem") + Kids("HUDCanvas/EventDialog/ListItemDetail"));
            Assert.False(On("HUDCanvas/EventDialog"));
        }

        // the golden hour's last seconds count down on the icon and the open popup, then the icon hides.
        [Fact]
        public void GoldenHourIconCountsDownOpensItsTextAndHidesAtTheEnd()
        {
            // A fixed local time three seconds before midnight, in Unix milliseconds, pushed later
            // as the server time.
            long now = new DateTimeOffset(new DateTime(2026, 1, 1, 23, 59, 57, DateTimeKind.Local)).ToUnixTimeMilliseconds();
            // A server time of 0 puts the boot at the epoch, outside the golden hour, so the icon
            // starts hidden.
            Home(Data(("sfs/GET_TIME.json", "{\"params\": {\"date_time\": 0}}")));
            Assert.False(On("HUDCanvas/ItemGioVang"));
            Run("push GET_TIME {\"date_time\": " + now + "}");
            // The popup is opened before time runs, so its timer counts down together with the
            // icon's.
            Run("call HUDCanvas/HUD btn_GioVangOnclick");
            Run("run 1.5");
            Assert.Equal("0h:0m:1s", Txt("HUDCanvas/ItemGioVang/txtTime"));
            Assert.Equal("0h:0m:1s", Txt("HUDCanvas/GioVangPopup/txtTimeGioVang"));
            // The icon's button opens the event content panel with the golden hour's title and
            // text.
            Run("call HUDCanvas/ItemGioVang btnIconGioVang_Onclick");
            Assert.True(On("HUDCanvas/EventContenPanal"));
            Assert.Equal("Giờ Vàng", Txt("HUDCanvas/EventContenPanal/txtTitle"));
            Assert.Equal("Nhân đôi Xu khi nạp thẻ trong giờ vàng", Txt("HUDCanvas/EventContenPanal/txtContent"));
            // One more second ends the frame and hides the icon.
            Run("run 1");
            Assert.False(On("HUDCanvas/ItemGioVang"));
        }

        [Fact]
        public void GiftCodeChecksEmptyCodeThenRedeemsOrReportsAnInvalidCode()
        {
            // The folder is kept so the gift-code reply can be rewritten later in the test.
            string data = Data();
            Home(data);
            Run("call HUDCanvas/HUD btnGiftClick");
            Run("call HUDCanvas/GiftDialog GiftCodeOnClick");
            // An empty field is refused before any request is sent.
            Run("call HUDCanvas/GiftDialog/GiftCodePanel AcceptOnClick");
            Assert.Equal("Vui lòng nhập mã Gift Code", Txt("HUDCanvas/GiftDialog/GiftCodePanel/txtNotify"));
            Assert.Null(Query("/blaze/user/do-use-giftcode"));
            Run("type HUDCanvas/GiftDialog/GiftCodePanel/Pass QUA2024");
            Run("call HUDCanvas/GiftDialog/GiftCodePanel AcceptOnClick");
            // The waiting text shows at once, before the reply is handled during the next run.
            Assert.Equal("Vui lòng đợi trong ít phút", Txt("HUDCanvas/GiftDialog/GiftCodePanel/txtNotify"));
            Run("run 0.1");
            Assert.Contains("\"giftCode\":\"QUA2024\"", Host.Http.Requests.Last(r => r.Path == "/blaze/user/do-use-giftcode").Body);
            Assert.StartsWith("Chúc mừng", Alert);
            // A redeemed code clears the field.
            Assert.Equal("", Get<InputField>("HUDCanvas/GiftDialog/GiftCodePanel/Pass").text);
            // Rewriting the reply to an Error status makes the next code fail.
            File.WriteAllText(Path.Combine(data, "http/blaze/user/do-use-giftcode.json"), "{\"statusCode\": \"Error\", \"messages\": [\"x\"]}");
            Run("type HUDCanvas/GiftDialog/GiftCodePanel/Pass SAI");
            Run("call HUDCanvas/GiftDialog/GiftCodePanel AcceptOnClick");
            Run("run 0.1");
            Assert.StartsWith("Gift code không hợp lệ", Alert);
            // A rejected code stays in the field.
            Assert.Equal("SAI", Get<InputField>("HUDCanvas/GiftDialog/GiftCodePanel/Pass").text);
        }

        [Fact]
        public void GiftHubOpensItsPanelsAndClosesAfterTheAnimation()
        {
            Home();
            Run("call HUDCanvas/HUD btnGiftClick");
            Assert.True(On("HUDCanvas/GiftDialog/DialogObject"));
            Run("call HUDCanvas/GiftDialog LuckyDrawOnClick");
            Run("call HUDCanvas/GiftDialog DailyQuestOnClick");
            Run("run 0.5");
            Assert.True(On("HUDCanvas/vongQuayDialog"));
            Assert.Equal(2, Kids("HUDCanvas/GiftDialog/dailyQuestion/PanelItem"));
            Run("call HUDCanvas/GiftDialog CloseOnClick");
            // Closing waits for an animation: the dialog is still on after 0.3 s and off by 0.5 s.
            Run("run 0.3");
            Assert.True(On("HUDCanvas/GiftDialog"));
            Run("run 0.2");
            Assert.False(On("HUDCanvas/GiftDialog"));
        }

        [Fact]
        public void FriendListIsRequestedWhenThePanelOpens()
        {
            Home();
            // The panel is enabled directly, so the request comes from enabling it, not from a HUD
            // button.
            Run("call HUDCanvas/friend SetActive true");
            Run("run 0.1");
            Assert.Equal("userId=guest-0001", Query("/blaze/user/get-friend-list"));
            Run("call HUDCanvas/friend closeOnClick");
            Assert.False(On("HUDCanvas/friend"));
        }

        // empty content and the 120 s cooldown are refused; a failed send starts no cooldown.
        [Fact]
        public void SupportMessageChecksContentAndCooldown()
        {
            // The mail endpoint first replies Error; its reply file is switched to Ok before the
            // second send.
            string data = Data(("http/blaze/user/mail-to-system.json", "{\"statusCode\": \"Error\"}"));
            Home(data);
            const string S = "HUDCanvas/SendMess/";
            Run("call HUDCanvas/HUD btnCSKH");
            // Empty content is refused without a request, as the final count of two shows.
            Run("call HUDCanvas/SendMess SendOnClick");
            Assert.Equal("Bạn chưa nhập nội dung!!!", Txt(S + "txtNotify"));
            Run("type " + S + "ContentMess Không nạp được");
            Run("call HUDCanvas/SendMess SendOnClick");
            Run("run 0.1");
            Assert.Equal("Gửi thất bại.Vui lòng kiểm tra lại!!!", Txt(S + "txtNotify"));
            File.WriteAllText(Path.Combine(data, "http/blaze/user/mail-to-system.json"), "{\"statusCode\": \"Ok\"}");
            Run("type " + S + "HeaderMess Góp ý");
            Run("type " + S + "ContentMess Không nạp được");
            Run("call HUDCanvas/SendMess SendOnClick");
            Run("run 0.1");
            Assert.Equal("Gửi thư thành công!!!", Txt(S + "txtNotify"));
            Assert.Contains("\"subject\":\"Góp ý\",\"body\":\"Không nạp được\"", Host.Http.Requests.Last(r => r.Path == "/blaze/user/mail-to-system").Body);
            Assert.Equal("", Txt(S + "ContentMess/Text"));
            Run("type " + S + "ContentMess Lần nữa");
            Run("call HUDCanvas/SendMess SendOnClick");
            Assert.Equal("Bạn mới gửi tin nhắn.Vui lòng đợi ít phút!!!", Txt(S + "txtNotify"));
            // Two requests, the failed send and the successful one; had the failure started the
            // cooldown, the second send would have been refused and only one request made.
            Assert.Equal(2, Host.Http.Requests.Count(r => r.Path == "/blaze/user/mail-to-system"));
        }

        // rows of the current slot game's winners; reopening does not repeat them.
        [Fact]
        public void TopSlotWinnersListTheRowsOnce()
        {
            Home();
            Run("call HUDCanvas/HUD btnTopUser_Onclick");
            Run("run 0.1");
            Assert.Equal("gameType=SLOT_FRUIT&size=20", Query("/blaze/leader-board/get-top-slot-winners"));
            var rows = Find("HUDCanvas/topUserPopup/panelTopUser").GetComponentsInChildren<ItemTopUser>();
            Assert.Equal(new[] { "an", "binh" }, rows.Select(r => r.txtUser.text));
            Assert.Equal("10,000", rows[0].txtDat.text);
            Assert.Equal("2,500,000\n Nổ Hũ", rows[1].txtThang.text);
            // The expected time is one day after the epoch in UTC, shown in local time, so the
            // check holds in any time zone.
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm:ss\ndd-MM-yyyy"), rows[0].txtTime.text);
            Run("call HUDCanvas/topUserPopup closePopupTopUser");
            Run("call HUDCanvas/HUD btnTopUser_Onclick");
            Run("run 0.1");
            // Reopening keeps two rows instead of adding a second pair.
            Assert.Equal(2, Kids("HUDCanvas/topUserPopup/panelTopUser"));
        }

        [Fact]
        public void DepositHistoryRowsAreShadedAlternately()
        {
            Home();
            Run("call HUDCanvas/HUD open_panel_history");
            Run("run 0.1");
            Assert.Equal("userId=guest-0001&size=10", Query("/blaze/user/get-last-card-depo-trans"));
            var rows = Find("HUDCanvas/PanelHistory/ListHistory").GetComponentsInChildren<TransactionHistoryItem>();
            Assert.Equal(new[] { "50,000 Xu", "100,000 Xu", "20,000 Xu" }, rows.Select(r => r.txtMoney.text));
            Assert.Equal("MOBIFONE", rows[1].txtReson.text);
            // Alpha 1, 0.25, 1: only the middle of the three rows is shaded.
            Assert.Equal(new[] { 1f, 0.25f, 1f }, rows.Select(r => r.GetComponent<Image>().color.a));
        }

        // buttons only with a text, title upper-cased, the button's event then the close; a pending close is cancelled by a new Show.
        [Fact]
        public void MessageDialogButtonsRunTheirEventThenClose()
        {
            Home();
            bool yes = false;
            // The first button has a text but no event, the second both; no third text is passed,
            // so btn3 stays hidden.
            ModalDialogInstance.Init().Show("xác nhận", "Đồng ý?", "HỦY", null, "ĐỒNG Ý", () => yes = true);
            Assert.Equal("XÁC NHẬN", Txt(Box + "txtTitle"));
            Assert.True(On(Box + "bottomPanel/btn1") && On(Box + "bottomPanel/btn2") && !On(Box + "bottomPanel/btn3"));
            // The click runs the event at once; the close then finishes within 0.4 s.
            Run("click " + Box + "bottomPanel/btn2");
            Assert.True(yes);
            Run("run 0.4");
            Assert.False(On(Dlg));
            // An empty message opens nothing.
            ModalDialogInstance.Init().Show("");
            Assert.False(On(Dlg));
            ModalDialogInstance.Init().Show("Một");
            // A close is started and Show is called again before it ends; 0.5 s later the second
            // dialog is still up, with the default title and no buttons.
            Run("call HUDCanvas/ModalPanel ClosePanel");
            ModalDialogInstance.Init().Show("Hai");
            Run("run 0.5");
            Assert.True(On(Dlg));
            Assert.Equal("THÔNG BÁO", Txt(Box + "txtTitle"));
            Assert.False(On(Box + "bottomPanel"));
        }

        // with buttons only a tap outside the box closes; without, any tap. ConnectDailog closes itself.
        [Fact]
        public void BackdropTapClosesOutsideTheBoxOrAlwaysWithoutButtons()
        {
            Home();
            ModalDialogInstance.Init().Show("THÔNG BÁO", "Hết tiền", "ĐÓNG");
            // (0, 0) counts as inside the box and (600, 300) as outside it, as the two results
            // show.
            Run("mouse 0 0");
            Run("call HUDCanvas/ModalPanel ClosePanelTrigger");
            Run("run 0.4");
            Assert.True(On(Dlg));
            Run("mouse 600 300");
            Run("call HUDCanvas/ModalPanel ClosePanelTrigger");
            Run("run 0.4");
            Assert.False(On(Dlg));
            // With no buttons, the same inside tap closes it.
            ModalDialogInstance.Init().Show("Xong");
            Run("mouse 0 0");
            Run("call HUDCanvas/ModalPanel ClosePanelTrigger");
            Run("run 0.4");
            Assert.False(On(Dlg));
            Run("call HUDCanvas/ConnectDailog SetActive true");
            // ConnectDailog hides itself through its own handler, not through the modal panel.
            Run("call HUDCanvas/ConnectDailog NoneOnClick");
            Assert.False(On("HUDCanvas/ConnectDailog"));
        }

        // a focused field behind the keyboard lifts its dialog until it loses focus; one above it does not.
        [Fact]
        public void FocusedInputIsKeptAboveTheKeyboard()
        {
            Home();
            Run("call HUDCanvas/HUD btnCSKH");
            // A keyboard of height 300; typing then focuses the content field.
            Run("keyboard 300");
            Run("type HUDCanvas/SendMess/ContentMess Xin chào");
            Run("run 0.6");
            // The dialog is raised to y 351.4, compared to three decimals, while the field has
            // focus.
            Assert.Equal(351.4, Find("HUDCanvas/SendMess").transform.localPosition.y, 3);
            // Losing focus drops the dialog back to 0.
            Run("blur");
            Run("run 0.1");
            Assert.Equal(0f, Find("HUDCanvas/SendMess").transform.localPosition.y);
            // Moving the dialog up to 500 puts the field above the keyboard, so focusing it again
            // moves nothing.
            Find("HUDCanvas/SendMess").transform.localPosition = new Vector3(0, 500, 0);
            Run("type HUDCanvas/SendMess/ContentMess Xin chào");
            Run("run 0.6");
            Assert.Equal(500f, Find("HUDCanvas/SendMess").transform.localPosition.y);
        }
    }
}
