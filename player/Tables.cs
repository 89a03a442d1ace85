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
    public partial class FieldSpec
    {
        /// <summary>
        /// Runs after Off and Tag and before the Under move is queued. Children it adds therefore
        /// move with the object, and paths below it, such as "./modalPanelObject/Box", exist by the
        /// time Finish runs.
        /// </summary>
        public Action<GameObject> Do;  // after the field's object is built
        /// <summary>
        /// Each setter returns the same spec so calls chain, e.g. Off(typeof(Image)).Then(...). The
        /// spec objects in Fields are shared by every object built for that key.
        /// </summary>
        public FieldSpec In(string p) { Under = p; return this; }
        public FieldSpec Then(Action<GameObject> a) { Do = a; return this; }
        public FieldSpec Tagged(string tag) { Tag = tag; return this; }
    }

    /// <summary>
    /// Lookup data the builder reads by simple type name. Up and Alias control placement and
    /// fallback keys, Fields holds one spec per serialized field, and Hooks sets component values
    /// after wiring, run from Builder's late actions.
    /// </summary>
    public static class Tables
    {
        /// <summary>
        /// The given components replace the field's type. With none given, Builder.Value still adds
        /// the field's type for component fields, so On() changes nothing.
        /// </summary>
        static FieldSpec On(params Type[] c) { return new FieldSpec { Components = c }; }
        /// <summary>
        /// Same as On but built inactive. Off() alone keeps the default components and only turns
        /// the object off.
        /// </summary>
        static FieldSpec Off(params Type[] c) { return new FieldSpec { Components = c, Off = true }; }
        /// <summary>
        /// Built as an asset outside the tree, so In() has no effect. Fields like messageItem or
        /// DailyQuestItem thus hold templates for code to copy, not visible children.
        /// </summary>
        static FieldSpec AssetOf(params Type[] c) { return new FieldSpec { Components = c, Asset = true }; }
        /// <summary>
        /// No object is made up front. The path is resolved in Finish, with a new child built when
        /// it finds nothing, e.g. "GiftCodePanel/InputGiftCode/Text" after GiftCodePanel's Then
        /// adds the input field.
        /// </summary>
        static FieldSpec Ref(string p) { return new FieldSpec { Ref = p }; }
        /// <summary>
        /// Collection size that overrides Builder's default of 3. Count(0) leaves an empty array or
        /// list, used for lists the client fills at run time.
        /// </summary>
        static FieldSpec Count(int n) { return new FieldSpec { Count = n }; }
        /// <summary>
        /// A depth-1 child with no Finish of its own. Then actions call it while a Make is already
        /// running, so anything it queues is handled by that Make's Finish.
        /// </summary>
        static GameObject Kid(GameObject g, string name, params Type[] c) { return Builder.Kid(g, name, c); }
        /// <summary>
        /// Adds children Text0 to Text(n-1). Texts(g, 5) adds five, each with a Text component.
        /// </summary>
        static void Texts(GameObject g, int n) { for (int i = 0; i < n; i++) Kid(g, "Text" + i, typeof(Text)); }
        /// <summary>
        /// Moves the new child to sibling index 0, ahead of children built earlier. settingDialog
        /// relies on this: its Then adds Image first and then hides it through GetChild(0).
        /// </summary>
        static void First(GameObject g, string name, params Type[] c) { Kid(g, name, c).transform.SetSiblingIndex(0); }
        /// <summary>
        /// The spec must include Button among its components, since the listener is added to the
        /// Button already on g.
        /// </summary>
        static void Clicks(GameObject g, UnityEngine.Events.UnityAction a) { g.GetComponent<Button>().onClick.AddListener(a); }   // the button's editor-wired handler

        // Types whose fields' objects are siblings of the component's object (the draggable menus).
        public static readonly HashSet<string> Up = new HashSet<string> { "HUDCanvas", "MiniGameManager" };
        // Fields of a type not listed here are looked up under the alias type.
        public static readonly Dictionary<string, string> Alias = new Dictionary<string, string> { { "MiniGameManager", "HUDCanvas" } };

        /// <summary>
        /// Shared by the three item prefabs of the card-table lobby. The qualified name tells it
        /// apart from the global TaoBanController used for taobanPannel.
        /// </summary>
        static readonly Type[] TaoBan = { typeof(TELRINIA.UI.Game.TaoBanController) };

        /// <summary>
        /// Keys are "DeclaringType.field". Paths in In and Ref follow Builder.At: "./x" lies below
        /// the owner, other paths start at the tree root, and "a|b" tries alternatives. Entries can
        /// depend on one another through Finish: ModalPanel.btn1 moves under
        /// "./modalPanelObject/Box/bottomPanel", which exists only once modalPanelObject's Then has
        /// added Box and bottomPanel has itself moved under Box, and the repeated passes settle
        /// that order. Entries under HUDCanvas also serve MiniGameManager through Alias.
        /// </summary>
        public static readonly Dictionary<string, FieldSpec> Fields = new Dictionary<string, FieldSpec>
        {
            // Boot, Loading
            { "LoadData.loadingProgbar", new FieldSpec().In("./objLoading") },
            { "LoadData.loadingText", new FieldSpec().In("./objLoading") },
            { "LoadScene.loadingUI", Off() },
            { "LoadScene.loadingProgbar", new FieldSpec().In("./loadingUI") },
            { "LoadScene.loadingText", new FieldSpec().In("./loadingUI") },
            // Message dialog: modalPanelObject (Image) > Box (first child) > title, text, bottomPanel > buttons (Image + Text)
            { "ModalPanel.modalPanelObject", Off(typeof(Image)).Then(g => Kid(g, "Box")) },
            { "ModalPanel.background", new FieldSpec().In("./modalPanelObject") },
            { "ModalPanel.txtTitle", new FieldSpec().In("./modalPanelObject/Box") },
            { "ModalPanel.alertText", new FieldSpec().In("./modalPanelObject/Box") },
            { "ModalPanel.bottomPanel", new FieldSpec().In("./modalPanelObject/Box") },
            { "ModalPanel.btn1", new FieldSpec().In("./modalPanelObject/Box/bottomPanel").Then(g => Kid(g, "Image", typeof(Image))) },
            { "ModalPanel.btn2", new FieldSpec().In("./modalPanelObject/Box/bottomPanel").Then(g => Kid(g, "Image", typeof(Image))) },
            { "ModalPanel.btn3", new FieldSpec().In("./modalPanelObject/Box/bottomPanel").Then(g => Kid(g, "Image", typeof(Image))) },
            // Home scene
            { "GamesController.ListImgJackpot", Count(4) },
            { "GameIcon.imgJackPot", new FieldSpec { Count = 3, Off = true } },   // the client turns on the Tai Xiu parts and the badges it uses
            { "GameIcon.txtTime", Off() },
            { "GameIcon.txtTai", Off() },
            { "GameIcon.txtXiu", Off() },
            { "GameIcon.TimeDownImg", Off() },
            { "GameIcon.TaiXiuImgShow", Off() },
            // HUD
            { "HUDCanvas.btnThoat", On(typeof(Button)) },
            { "HUDCanvas.LogIn", On(typeof(login)) },
            { "HUDCanvas.btnHotline", On(typeof(Button)) },
            { "HUDCanvas.PanelReadNews", Off() },
            { "HUDCanvas.PanelNewsList", On(typeof(ContentSizeFitter)).In("PanelReadNews") },
            { "HUDCanvas.PayTablePopup", Off() },
            { "HUDCanvas.playerInfoDialog", Off(typeof(GetUserInfoInGame)) },
            { "HUDCanvas.settingDialog", On(typeof(SettingDialog)).Tagged("SettingControl").Then(g => { First(g, "Image", typeof(Image)); g.transform.GetChild(0).gameObject.SetActive(false); }) },
            { "HUDCanvas.Avatar", On(typeof(BasePlayer)) },
            { "HUDCanvas.GiftDialog", Off(typeof(GifDialog)) },
            { "HUDCanvas.RankingDialog", Off(typeof(XepHangController)) },
            { "HUDCanvas.napTienDialog", Off(typeof(SelectType), typeof(InputFieldOnScreen), typeof(naptheSelect)) },
            { "HUDCanvas.doiThuongDialog", Off(typeof(DoiThuongController)) },
            { "HUDCanvas.vongQuayDialog", Off(typeof(RoulleteGamecontrol), typeof(RoulleteButtoncontrol)) },
            { "HUDCanvas.mailBox", Off() },
            { "HUDCanvas.ChatDialog", On(typeof(ChatPopupManager)).In("ChatPanel") },
            { "HUDCanvas.chatPopup", Ref("ChatPanel/ChatDialog") },
            { "HUDCanvas.listMessagePanel", Ref("ChatPanel/ChatDialog/listMessagePanel") },
            { "HUDCanvas.red_icon_mail", Off() },
            { "HUDCanvas.jackpostIcon", Off() },
            { "BasePlayer.txtCash", new FieldSpec().Tagged("TextUserCash") },
            { "HUDCanvas.SendMess", Off(typeof(SendMessage), typeof(InputFieldOnScreen)) },
            { "HUDCanvas.friend", Off(typeof(ListFriend)) },
            { "HUDCanvas.EventDialog", Off(typeof(EventDilog)) },
            { "HUDCanvas.btnTipVip", On(typeof(Button)) },
            { "HUDCanvas.imgNap", On(typeof(Image)) },
            { "HUDCanvas.panelLogin", Off() },
            { "HUDCanvas.panelDangKy", Off() },
            { "HUDCanvas.itemChatNew", On(typeof(Animator)) },
            { "HUDCanvas.MenuDetail", new FieldSpec().In("HUD|MiniGameManager") },
            { "HUDCanvas.MenuLight", On(typeof(Image)).In("HUD|MiniGameManager") },
            { "HUDCanvas.objPokerMini", Off(typeof(MiniPokerCardManager), typeof(PokerPriceButton)) },
            { "HUDCanvas.obj3CayMini", Off(typeof(Mini3CayCardManager), typeof(Mini3CayPriceButton)) },
            { "HUDCanvas.TaixiuMini", Off(typeof(MiniTaiXiuController)) },
            { "HUDCanvas.objRoullete", Ref("vongQuayDialog") },
            { "HUDCanvas.topUserPopup", Off(typeof(TopUserControler)) },
            { "HUDCanvas.GioVangPopup", Off().Then(g => Kid(g, "txtTimeGioVang", typeof(Text))) },
            { "HUDCanvas.GiftCodePanel", Off().Then(g => Kid(g, "InputGiftCode", typeof(InputField))) },
            { "HUDCanvas.txtGifCode", Ref("GiftCodePanel/InputGiftCode/Text") },
            { "HUDCanvas.RelidPanel", Off() },
            { "HUDCanvas.list_audio", Count(0) },
            { "HUDCanvas.notiIconVongQuay", Off().Then(g => Kid(g, "Text", typeof(Text))) },
            { "HUDCanvas.notiIconNhiemVu", Off().Then(g => Kid(g, "Text", typeof(Text))) },
            { "HUDCanvas.notiNumberIcon", Off() },
            { "HUDCanvas.EventContenPanal", Off(typeof(LoadEventContent)) },
            { "HUDCanvas.ItemGioVang", Off(typeof(EvenIconGioVang)) },
            { "HUDCanvas.XengFree", Off() },
            { "HUDCanvas.PanelHistory", Off(typeof(TransactionHistory)) },
            { "ChatPopupManager.listMessagePanel", On(typeof(VerticalLayoutGroup)) },
            { "ChatPopupManager.messageItem", AssetOf(typeof(VerticalLayoutGroup)).Then(g => Kid(g, "Text", typeof(Text))) },
            // HUD dialogs
            { "GetUserInfoInGame.PanelHolder", Off().Then(g => Kid(g, "Content")) },
            { "GetUserInfoInGame.StarHolder", new FieldSpec().Then(g => { for (int i = 0; i < 5; i++) Kid(Kid(g, "Star" + i), "Fill", typeof(Image)); }) },
            { "GifDialog.DialogObject", Off().Then(g => Kid(g, "Box")) },
            { "GifDialog.LuckyDraw", Ref("vongQuayDialog") },
            { "GifDialog.GiftCodePanel", Off(typeof(GiftCode)) },
            { "GifDialog.dailyQuestion", Off(typeof(DailyQuestion)) },
            { "GiftCode.txtPass", Ref("./Pass/Text") },
            { "DailyQuestion.DailyQuestItem", AssetOf(typeof(DailyItem)) },
            { "DailyItem.Complete101", Off() },
            { "DailyItem.Complete100", Off() },
            { "DailyItem.txtcomplete101", new FieldSpec().In("./Complete101") },
            { "DailyItem._txtComplete101", new FieldSpec().In("./Complete101") },
            { "DailyItem.txtcomplete100", new FieldSpec().In("./Complete100") },
            { "XepHangController.ListBtnTopPanel", Count(0) },
            { "XepHangController.listRank", Count(9) },
            { "XepHangController.UserItemBtn", Count(0) },
            { "XepHangController.ListAvatar", Count(0) },
            { "XepHangController.PanelButton", new FieldSpec().Then(g => { for (int i = 1; i <= 9; i++) Kid(Kid(g, "Tab" + i, typeof(Button), typeof(Image)), "Line", typeof(Image)); }) },
            { "XepHangController.BtnUserItem", AssetOf(typeof(UserLeaderBoardEntity), typeof(Button)) },
            { "SelectType.ListPrice", Count(3) },
            { "SelectType.listCard", Count(3) },
            { "SelectType.txtSeri", Ref("./inputSeri/Text") },
            { "SelectType.txtPass", Ref("./inputPass/Text") },
            { "SelectType.DaiLyItem", AssetOf().Then(g => Texts(g, 5)) },
            { "SelectType.SMSItem", AssetOf(typeof(SMSItem), typeof(Button)) },
            { "naptheSelect.selectTypeC", Ref("./selectTypeC") },
            { "naptheSelect.seriPass", Ref("./seriPass") },
            { "naptheSelect.Visa", Ref("./Visa") },
            { "naptheSelect.Card", Ref("./Card") },
            { "DoiThuongController.cardInfo", AssetOf(typeof(CardDoiThuongInfo), typeof(Button)).Then(g => Clicks(g, g.GetComponent<CardDoiThuongInfo>().item_Onclick)) },
            { "DoiThuongController.DoiQuaItem", AssetOf(typeof(DoiQuaItem), typeof(Button)).Then(g => Clicks(g, g.GetComponent<DoiQuaItem>().item_Onclick)) },
            { "DoiThuongController.LichSuItem", AssetOf(typeof(LichSuDoiThuongIte)) },
            { "DoiThuongController.DaiLyItem", AssetOf().Then(g => Texts(g, 5)) },
            { "DoiThuongController.ListDoiTheInfo", Count(0) },
            { "DoiThuongController.ListDoiQuainfo", Count(0) },
            { "LichSuDoiThuongIte.UndoCard", Off(typeof(Button)) },
            { "EventDilog.EventItem", AssetOf(typeof(EventItem)) },
            { "EventDilog.EventItemDetail", AssetOf(typeof(EventItemDetail)) },
            { "EventDilog.goEventItemDetail", Off() },
            { "EventDilog.back", Off() },
            { "SendMessage.txtHeaderMess", Ref("./HeaderMess/Text") },
            { "SendMessage.txtContentMess", Ref("./ContentMess/Text") },
            { "TopUserControler.itemTopUser", AssetOf(typeof(ItemTopUser)) },
            { "TransactionHistory.TransactionHistoryItem", AssetOf(typeof(TransactionHistoryItem), typeof(Image)) },
            { "RoulleteGamecontrol.loop", On(typeof(VQMMManager)).Then(g => g.name = "LuckyLoop") },
            { "RoulleteGamecontrol.panelTB", Off() },
            { "RoulleteGamecontrol.giftDialog", Off() },
            // Mini games
            { "MiniTaiXiuController.betPanel", Off(typeof(BetManager)) },
            { "MiniTaiXiuController.ListHistory", new FieldSpec { Count = 20, Off = true } },
            { "MiniTaiXiuController.listLichSuShow", new FieldSpec { Count = 20, Off = true } },
            { "MiniTaiXiuController.BtnXacNhan", Count(2) },
            { "MiniTaiXiuController.ListBtnCuoc", new FieldSpec { Count = 8, Components = new[] { typeof(Button), typeof(Image) } } },
            { "MiniTaiXiuController.itemTopUser", AssetOf(typeof(ItemTopUser)) },
            { "MiniTaiXiuController.lsXepHang", Count(0) },
            { "MiniTaiXiuController.HUDManager", Ref("HUD|MiniGameManager") },
            { "MiniTaiXiuController.Guide", Off() },
            { "MiniTaiXiuController.ThongKeTaiXiu", Off() },
            { "MiniTaiXiuController.LichSuNguoiCHoiTaiXiu", Off() },
            { "MiniTaiXiuController.TopUserTaiXiu", Off() },
            { "MiniTaiXiuManager.betPanel", On(typeof(BetManager)) },
            { "MiniPokerCardManager.cardNumber", Count(5) },
            { "MiniPokerCardManager.CardAniQuay", Count(5) },
            { "MiniPokerCardManager.PokerCard", Count(0) },
            { "MiniPokerCardManager.lsXepHang", Count(0) },
            { "MiniPokerCardManager.XepHangUser", AssetOf().Then(g => Texts(g, 5)) },
            { "MiniPokerCardManager.HUDManager", Ref("HUD|MiniGameManager") },
            { "MiniPokerCardManager.ThanhTich", Off() },
            { "MiniPokerCardManager.HuongDan", Off() },
            { "Mini3CayCardManager.cardNumber", Count(3) },
            { "Mini3CayCardManager.CardAniQuay", Count(3) },
            { "Mini3CayCardManager.PokerCard", Count(0) },
            { "Mini3CayCardManager.lsXepHang", Count(0) },
            { "Mini3CayCardManager.Mini3CayXepHang", AssetOf().Then(g => Texts(g, 5)) },
            { "Mini3CayCardManager.HUDManager", Ref("HUD|MiniGameManager") },
            { "Mini3CayCardManager.ThanhTich", Off() },
            { "Mini3CayCardManager.HuongDan", Off() },
            { "TaiXiuMiniRank.goRankPanel", Off().Then(g => Kid(g, "Card")) },
            { "TaiXiuMiniRank.goRankContent", On(typeof(ScrollRect)).Then(g => Kid(g, "Content")) },
            // Slot lobby
            { "SlotLobby.listIcon", Count(5) },
            { "SlotLobby.listIconDiamond", Count(5) },
            { "SlotLobby.listIconHoaQua", Count(5) },
            { "SlotLobby.listIconAiCap", Count(5) },
            { "SlotLobby.listAniHu", new FieldSpec { Count = 3, Off = true } },
            { "SlotLobby.listImgAniHu", Count(4) },
            { "SlotLobby.mucCuocTxt", Count(4) },
            { "SlotLobby.huCuoc", Count(4) },
            // Card-table lobby
            { "LobbyController.TabSelectRoom", On(typeof(TabHeader)) },
            { "LobbyController.Avatar", On(typeof(BasePlayer)) },
            { "LobbyController.btnSort", new FieldSpec().Then(g => { Kid(g, "asc", typeof(Image)); Kid(g, "desc", typeof(Image)); }) },
            { "LobbyController.taobanPannel", Off(typeof(global::TaoBanController)).Then(g => Kid(g, "scrollSoNguoi", typeof(ScrollRect))) },   // + the old stake/seat buttons' handler
            { "LobbyController.panelMoneyCash", new FieldSpec().In("./taobanPannel") },
            { "LobbyController.panelNunberPeople", new FieldSpec().In("./taobanPannel/scrollSoNguoi") },
            { "LobbyController.containerCheckbox", new FieldSpec().In("./taobanPannel") },
            { "LobbyController.panelCheckBox", new FieldSpec().In("./taobanPannel/containerCheckbox") },
            { "LobbyController.passRoom", new FieldSpec().In("./taobanPannel") },
            { "LobbyController.itemSoTienCuoc", new FieldSpec { Components = TaoBan, Asset = true, Do = g => First(g, "Text", typeof(Text)) } },
            { "LobbyController.itemSoLuongNguoi", new FieldSpec { Components = TaoBan, Asset = true, Do = g => First(g, "Text", typeof(Text)) } },
            { "LobbyController.itemChon", new FieldSpec { Components = TaoBan, Asset = true, Do = g => { First(g, "Text", typeof(Text)); var t = g.GetComponent<TELRINIA.UI.Game.TaoBanController>(); t.itemCheck.onValueChanged.AddListener(t.GetCheckBox); } } },
            { "LobbyController.playerInfoDialog", Off() },
            { "LobbyController.GiftDialog", Off() },
            { "LobbyController.sendMess", Off() },
            { "LobbyController.napTien", Off() },
            { "TabHeader.tabItem", AssetOf(typeof(Button)) },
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
            { "MiniPokerCardManager", c => Loops(((MiniPokerCardManager)c).CardAniQuay.Select(a => (Action<float>)(t => a.timeToLoop = t))) },
            { "Mini3CayCardManager", c => Loops(((Mini3CayCardManager)c).CardAniQuay.Select(a => (Action<float>)(t => a.timeToLoop = t))) },
            { "PokerPriceButton", c => Prices(((PokerPriceButton)c).ListButton) },
            { "Mini3CayPriceButton", c => Prices(((Mini3CayPriceButton)c).ListButton) },
        };

        // Spin timers grow card by card, the last one the longest.
        static void Loops(IEnumerable<Action<float>> set) { float t = 1.6f; foreach (var s in set) s(t += 0.4f); }
        /// <summary>
        /// Sets the first three Texts, or fewer if the list is shorter, to 200, 1000 and 2000 in
        /// order. With no Count entry for ListButton the builder makes three, so each gets one
        /// value.
        /// </summary>
        static void Prices(List<Text> l) { string[] v = { "200", "1000", "2000" }; for (int i = 0; i < l.Count && i < 3; i++) l[i].text = v[i]; }
    }
}
