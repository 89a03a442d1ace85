// What the generic builder cannot know: components, sizes, tags, editor values and layout of each scene and prefab.
using System;
using System.Collections.Generic;
using System.Linq;
using Syrevia;
using Syrevia.ChatPopup;
using Syrevia.Game;
using Syrevia.TaiXiuMini;
using TELRINIA;
using TELRINIA.Entities;
using TELRINIA.UI.Game;
using TELRINIA.UI.Login;
using TELRINIA.UI.Prefaps;
using TELRINIA.UI.Scenes;
using TELRINIA.VQMM;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public partial class F
    {
        public Action<GameObject> Do;  // after the field's object is built
        public F U(string p) { Under = p; return this; }
        public F D(Action<GameObject> a) { Do = a; return this; }
        public F T(string tag) { Tag = tag; return this; }
    }

    public static class Tables
    {
        static F On(params Type[] c) { return new F { C = c }; }
        static F Off(params Type[] c) { return new F { C = c, Off = true }; }
        static F Pre(params Type[] c) { return new F { C = c, Asset = true }; }
        static F Ref(string p) { return new F { Ref = p }; }
        static F N(int n) { return new F { N = n }; }
        static GameObject Kid(GameObject g, string name, params Type[] c) { return Builder.Kid(g, name, c); }
        static void Texts(GameObject g, int n) { for (int i = 0; i < n; i++) Kid(g, "Text" + i, typeof(Text)); }
        static void First(GameObject g, string name, params Type[] c) { Kid(g, name, c).transform.SetSiblingIndex(0); }

        // Types whose fields' objects are siblings of the component's object (the draggable menus).
        public static readonly HashSet<string> Up = new HashSet<string> { "HUDCanvas", "MiniGameManager" };
        // Fields of a type not listed here are looked up under the alias type.
        public static readonly Dictionary<string, string> Alias = new Dictionary<string, string> { { "MiniGameManager", "HUDCanvas" } };

        static readonly Type[] TaoBan = { typeof(TELRINIA.UI.Game.TaoBanController) };

        public static readonly Dictionary<string, F> Fields = new Dictionary<string, F>
        {
            // Boot, Loading
            { "LoadData.loadingProgbar", new F().U("./objLoading") },
            { "LoadData.loadingText", new F().U("./objLoading") },
            { "LoadScene.loadingUI", Off() },
            { "LoadScene.loadingProgbar", new F().U("./loadingUI") },
            { "LoadScene.loadingText", new F().U("./loadingUI") },
            // Message dialog: modalPanelObject (Image) > Box (first child) > title, text, bottomPanel > buttons (Image + Text)
            { "ModalPanel.modalPanelObject", Off(typeof(Image)).D(g => Kid(g, "Box")) },
            { "ModalPanel.background", new F().U("./modalPanelObject") },
            { "ModalPanel.txtTitle", new F().U("./modalPanelObject/Box") },
            { "ModalPanel.alertText", new F().U("./modalPanelObject/Box") },
            { "ModalPanel.bottomPanel", new F().U("./modalPanelObject/Box") },
            { "ModalPanel.btn1", new F().U("./modalPanelObject/Box/bottomPanel").D(g => Kid(g, "Image", typeof(Image))) },
            { "ModalPanel.btn2", new F().U("./modalPanelObject/Box/bottomPanel").D(g => Kid(g, "Image", typeof(Image))) },
            { "ModalPanel.btn3", new F().U("./modalPanelObject/Box/bottomPanel").D(g => Kid(g, "Image", typeof(Image))) },
            // Home scene
            { "GamesController.ListImgJackpot", N(4) },
            { "GameIcon.imgJackPot", N(3) },
            // HUD
            { "HUDCanvas.btnThoat", On(typeof(Button)) },
            { "HUDCanvas.LogIn", On(typeof(login)) },
            { "HUDCanvas.btnHotline", On(typeof(Button)) },
            { "HUDCanvas.PanelReadNews", Off() },
            { "HUDCanvas.PanelNewsList", On(typeof(ContentSizeFitter)).U("PanelReadNews") },
            { "HUDCanvas.PayTablePopup", Off() },
            { "HUDCanvas.playerInfoDialog", Off(typeof(GetUserInfoInGame)) },
            { "HUDCanvas.settingDialog", On(typeof(SettingDialog)).T("SettingControl").D(g => { First(g, "Image", typeof(Image)); g.transform.GetChild(0).gameObject.SetActive(false); }) },
            { "HUDCanvas.Avatar", On(typeof(BasePlayer)) },
            { "HUDCanvas.GiftDialog", Off(typeof(GifDialog)) },
            { "HUDCanvas.RankingDialog", Off(typeof(XepHangController)) },
            { "HUDCanvas.napTienDialog", Off(typeof(SelectType), typeof(InputFieldOnScreen), typeof(naptheSelect)) },
            { "HUDCanvas.doiThuongDialog", Off(typeof(DoiThuongController)) },
            { "HUDCanvas.vongQuayDialog", Off(typeof(RoulleteGamecontrol), typeof(RoulleteButtoncontrol)) },
            { "HUDCanvas.mailBox", Off() },
            { "HUDCanvas.ChatDialog", On(typeof(ChatPopupManager)).U("ChatPanel") },
            { "HUDCanvas.chatPopup", Ref("ChatPanel/ChatDialog") },
            { "HUDCanvas.listMessagePanel", Ref("ChatPanel/ChatDialog/listMessagePanel") },
            { "HUDCanvas.red_icon_mail", Off() },
            { "HUDCanvas.jackpostIcon", Off() },
            { "BasePlayer.txtCash", new F().T("TextUserCash") },
            { "HUDCanvas.SendMess", Off(typeof(SendMessage), typeof(InputFieldOnScreen)) },
            { "HUDCanvas.friend", Off(typeof(ListFriend)) },
            { "HUDCanvas.EventDialog", Off(typeof(EventDilog)) },
            { "HUDCanvas.btnTipVip", On(typeof(Button)) },
            { "HUDCanvas.imgNap", On(typeof(Image)) },
            { "HUDCanvas.panelLogin", Off() },
            { "HUDCanvas.panelDangKy", Off() },
            { "HUDCanvas.itemChatNew", On(typeof(Animator)) },
            { "HUDCanvas.MenuDetail", new F().U("HUD|MiniGameManager") },
            { "HUDCanvas.MenuLight", On(typeof(Image)).U("HUD|MiniGameManager") },
            { "HUDCanvas.objPokerMini", Off(typeof(MiniPokerCardManager), typeof(PokerPriceButton)) },
            { "HUDCanvas.obj3CayMini", Off(typeof(Mini3CayCardManager), typeof(Mini3CayPriceButton)) },
            { "HUDCanvas.TaixiuMini", Off(typeof(MiniTaiXiuController)) },
            { "HUDCanvas.objRoullete", Ref("vongQuayDialog") },
            { "HUDCanvas.topUserPopup", Off(typeof(TopUserControler)) },
            { "HUDCanvas.GioVangPopup", Off().D(g => Kid(g, "txtTimeGioVang", typeof(Text))) },
            { "HUDCanvas.GiftCodePanel", Off().D(g => Kid(g, "InputGiftCode", typeof(InputField))) },
            { "HUDCanvas.txtGifCode", Ref("GiftCodePanel/InputGiftCode/Text") },
            { "HUDCanvas.RelidPanel", Off() },
            { "HUDCanvas.list_audio", N(0) },
            { "HUDCanvas.notiIconVongQuay", Off().D(g => Kid(g, "Text", typeof(Text))) },
            { "HUDCanvas.notiIconNhiemVu", Off().D(g => Kid(g, "Text", typeof(Text))) },
            { "HUDCanvas.notiNumberIcon", Off() },
            { "HUDCanvas.EventContenPanal", Off(typeof(LoadEventContent)) },
            { "HUDCanvas.ItemGioVang", Off(typeof(EvenIconGioVang)) },
            { "HUDCanvas.XengFree", Off() },
            { "HUDCanvas.PanelHistory", Off(typeof(TransactionHistory)) },
            { "ChatPopupManager.listMessagePanel", On(typeof(VerticalLayoutGroup)) },
            { "ChatPopupManager.messageItem", Pre(typeof(VerticalLayoutGroup)).D(g => Kid(g, "Text", typeof(Text))) },
            // HUD dialogs
            { "GetUserInfoInGame.PanelHolder", Off().D(g => Kid(g, "Content")) },
            { "GetUserInfoInGame.StarHolder", new F().D(g => { for (int i = 0; i < 5; i++) Kid(Kid(g, "Star" + i), "Fill", typeof(Image)); }) },
            { "GifDialog.DialogObject", Off().D(g => Kid(g, "Box")) },
            { "GifDialog.LuckyDraw", Ref("vongQuayDialog") },
            { "GifDialog.GiftCodePanel", Off(typeof(GiftCode)) },
            { "GifDialog.dailyQuestion", Off(typeof(DailyQuestion)) },
            { "GiftCode.txtPass", Ref("./Pass/Text") },
            { "DailyQuestion.DailyQuestItem", Pre(typeof(DailyItem)) },
            { "DailyItem.Complete101", Off() },
            { "DailyItem.Complete100", Off() },
            { "DailyItem.txtcomplete101", new F().U("./Complete101") },
            { "DailyItem._txtComplete101", new F().U("./Complete101") },
            { "DailyItem.txtcomplete100", new F().U("./Complete100") },
            { "XepHangController.ListBtnTopPanel", N(0) },
            { "XepHangController.listRank", N(9) },
            { "XepHangController.UserItemBtn", N(0) },
            { "XepHangController.ListAvatar", N(0) },
            { "XepHangController.PanelButton", new F().D(g => { for (int i = 1; i <= 9; i++) Kid(Kid(g, "Tab" + i, typeof(Button), typeof(Image)), "Line", typeof(Image)); }) },
            { "XepHangController.BtnUserItem", Pre(typeof(UserLeaderBoardEntity), typeof(Button)) },
            { "SelectType.ListPrice", N(3) },
            { "SelectType.listCard", N(3) },
            { "SelectType.txtSeri", Ref("./inputSeri/Text") },
            { "SelectType.txtPass", Ref("./inputPass/Text") },
            { "SelectType.DaiLyItem", Pre().D(g => Texts(g, 5)) },
            { "SelectType.SMSItem", Pre(typeof(SMSItem), typeof(Button)) },
            { "naptheSelect.selectTypeC", Ref("./selectTypeC") },
            { "naptheSelect.seriPass", Ref("./seriPass") },
            { "naptheSelect.Visa", Ref("./Visa") },
            { "naptheSelect.Card", Ref("./Card") },
            { "DoiThuongController.cardInfo", Pre(typeof(CardDoiThuongInfo)) },
            { "DoiThuongController.DoiQuaItem", Pre(typeof(DoiQuaItem)) },
            { "DoiThuongController.LichSuItem", Pre(typeof(LichSuDoiThuongIte)) },
            { "DoiThuongController.DaiLyItem", Pre().D(g => Texts(g, 5)) },
            { "DoiThuongController.ListDoiTheInfo", N(0) },
            { "DoiThuongController.ListDoiQuainfo", N(0) },
            { "LichSuDoiThuongIte.UndoCard", Off(typeof(Button)) },
            { "EventDilog.EventItem", Pre(typeof(EventItem)) },
            { "EventDilog.EventItemDetail", Pre(typeof(EventItemDetail)) },
            { "EventDilog.goEventItemDetail", Off() },
            { "EventDilog.back", Off() },
            { "SendMessage.txtHeaderMess", Ref("./HeaderMess/Text") },
            { "SendMessage.txtContentMess", Ref("./ContentMess/Text") },
            { "TopUserControler.itemTopUser", Pre(typeof(ItemTopUser)) },
            { "TransactionHistory.TransactionHistoryItem", Pre(typeof(TransactionHistoryItem), typeof(Image)) },
            { "RoulleteGamecontrol.loop", On(typeof(VQMMManager)).D(g => g.name = "LuckyLoop") },
            { "RoulleteGamecontrol.panelTB", Off() },
            { "RoulleteGamecontrol.giftDialog", Off() },
            // Mini games
            { "MiniTaiXiuController.betPanel", Off(typeof(BetManager)) },
            { "MiniTaiXiuController.ListHistory", new F { N = 20, Off = true } },
            { "MiniTaiXiuController.listLichSuShow", new F { N = 20, Off = true } },
            { "MiniTaiXiuController.BtnXacNhan", N(2) },
            { "MiniTaiXiuController.ListBtnCuoc", new F { N = 8, C = new[] { typeof(Button), typeof(Image) } } },
            { "MiniTaiXiuController.itemTopUser", Pre(typeof(ItemTopUser)) },
            { "MiniTaiXiuController.lsXepHang", N(0) },
            { "MiniTaiXiuController.HUDManager", Ref("HUD|MiniGameManager") },
            { "MiniTaiXiuController.Guide", Off() },
            { "MiniTaiXiuController.ThongKeTaiXiu", Off() },
            { "MiniTaiXiuController.LichSuNguoiCHoiTaiXiu", Off() },
            { "MiniTaiXiuController.TopUserTaiXiu", Off() },
            { "MiniTaiXiuManager.betPanel", On(typeof(BetManager)) },
            { "MiniPokerCardManager.cardNumber", N(5) },
            { "MiniPokerCardManager.CardAniQuay", N(5) },
            { "MiniPokerCardManager.PokerCard", N(0) },
            { "MiniPokerCardManager.lsXepHang", N(0) },
            { "MiniPokerCardManager.XepHangUser", Pre().D(g => Texts(g, 5)) },
            { "MiniPokerCardManager.HUDManager", Ref("HUD|MiniGameManager") },
            { "MiniPokerCardManager.ThanhTich", Off() },
            { "MiniPokerCardManager.HuongDan", Off() },
            { "Mini3CayCardManager.cardNumber", N(3) },
            { "Mini3CayCardManager.CardAniQuay", N(3) },
            { "Mini3CayCardManager.PokerCard", N(0) },
            { "Mini3CayCardManager.lsXepHang", N(0) },
            { "Mini3CayCardManager.Mini3CayXepHang", Pre().D(g => Texts(g, 5)) },
            { "Mini3CayCardManager.HUDManager", Ref("HUD|MiniGameManager") },
            { "Mini3CayCardManager.ThanhTich", Off() },
            { "Mini3CayCardManager.HuongDan", Off() },
            { "TaiXiuMiniRank.goRankPanel", Off().D(g => Kid(g, "Card")) },
            { "TaiXiuMiniRank.goRankContent", On(typeof(ScrollRect)).D(g => Kid(g, "Content")) },
            // Slot lobby
            { "SlotLobby.listIcon", N(5) },
            { "SlotLobby.listIconDiamond", N(5) },
            { "SlotLobby.listIconHoaQua", N(5) },
            { "SlotLobby.listIconAiCap", N(5) },
            { "SlotLobby.listAniHu", new F { N = 3, Off = true } },
            { "SlotLobby.listImgAniHu", N(4) },
            { "SlotLobby.mucCuocTxt", N(4) },
            { "SlotLobby.huCuoc", N(4) },
            // Card-table lobby
            { "LobbyController.TabSelectRoom", On(typeof(TabHeader)) },
            { "LobbyController.Avatar", On(typeof(BasePlayer)) },
            { "LobbyController.btnSort", new F().D(g => { Kid(g, "asc", typeof(Image)); Kid(g, "desc", typeof(Image)); }) },
            { "LobbyController.taobanPannel", Off(typeof(global::TaoBanController)).D(g => Kid(g, "scrollSoNguoi", typeof(ScrollRect))) },   // + the old stake/seat buttons' handler
            { "LobbyController.panelMoneyCash", new F().U("./taobanPannel") },
            { "LobbyController.panelNunberPeople", new F().U("./taobanPannel/scrollSoNguoi") },
            { "LobbyController.containerCheckbox", new F().U("./taobanPannel") },
            { "LobbyController.panelCheckBox", new F().U("./taobanPannel/containerCheckbox") },
            { "LobbyController.passRoom", new F().U("./taobanPannel") },
            { "LobbyController.itemSoTienCuoc", new F { C = TaoBan, Asset = true, Do = g => First(g, "Text", typeof(Text)) } },
            { "LobbyController.itemSoLuongNguoi", new F { C = TaoBan, Asset = true, Do = g => First(g, "Text", typeof(Text)) } },
            { "LobbyController.itemChon", new F { C = TaoBan, Asset = true, Do = g => First(g, "Text", typeof(Text)) } },
            { "LobbyController.playerInfoDialog", Off() },
            { "LobbyController.GiftDialog", Off() },
            { "LobbyController.sendMess", Off() },
            { "LobbyController.napTien", Off() },
            { "TabHeader.tabItem", Pre(typeof(Button)) },
            { "TaoBanController.soNguoi", Ref("./Text") },
            { "TaoBanController.soTienCuoc", Ref("./Text") },
            { "TaoBanController.txtCheck", Ref("./Text") },
            { "TaoBanController.imgSelect", Off() },
        };

        // Values set in the editor, per component type.
        public static readonly Dictionary<string, Action<Component>> Hooks = new Dictionary<string, Action<Component>>
        {
            { "ModalPanel", c => { ((ModalPanel)c).Opacity = 0.8f; ((ModalPanel)c).isCanvasOverlay = true; } },
            { "BetManager", c => ((BetManager)c).SelectedValue = 1000 },
            { "MiniPokerCardManager", c => { ((MiniPokerCardManager)c).HuTxt.text = "0"; Loops(((MiniPokerCardManager)c).CardAniQuay.Select(a => (Action<float>)(t => a.timeToLoop = t))); } },
            { "Mini3CayCardManager", c => { ((Mini3CayCardManager)c).HuTxt.text = "0"; Loops(((Mini3CayCardManager)c).CardAniQuay.Select(a => (Action<float>)(t => a.timeToLoop = t))); } },
            { "PokerPriceButton", c => Prices(((PokerPriceButton)c).ListButton) },
            { "Mini3CayPriceButton", c => Prices(((Mini3CayPriceButton)c).ListButton) },
        };

        // Spin timers grow card by card, the last one the longest.
        static void Loops(IEnumerable<Action<float>> set) { float t = 1.6f; foreach (var s in set) s(t += 0.4f); }
        static void Prices(List<Text> l) { string[] v = { "200", "1000", "2000" }; for (int i = 0; i < l.Count && i < 3; i++) l[i].text = v[i]; }
    }
}
