// The scenes, the HUD bundle, the Resources prefabs and sprites the client loads, registered with the engine stand-in.
using System;
using Syrevia;
using Syrevia.TaiXiuMini;
using TELRINIA;
using TELRINIA.UI.Game;
using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.UI;
using static Player.Builder;

namespace Player
{
    /// <summary>
    /// Tells the engine how to build each scene, the HUD bundle asset, the Resources prefabs and
    /// the sprites the client asks for by name or path.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Called by Host.Start before Boot loads. Scene builders are passed to the engine as
        /// lambdas, while prefabs and sprites are built right here.
        /// </summary>
        public static void Register()
        {
            // Scenes by the names the code loads.
            Engine.RegisterScene("Boot", () =>
            {
                // Three separate outermost Makes give three roots, each finished before the next
                // is built.
                Make("LoadData", null, typeof(LoadData));
                Make("GameResourcesManager", null, typeof(GameResourcesManager));
                Make("ModalPanel", null, typeof(ModalPanel));
            });
            Engine.RegisterScene("Loading", () => Make("LoadScene", null, typeof(LoadScene)));
            Engine.RegisterScene("Games", () => Make("GameController", null, typeof(GamesController)));
            Engine.RegisterScene("SlotLobby", () => Make("SlotLobby", null, typeof(SlotLobby)));
            // The three names share one builder, which does not use the loop variable.
            foreach (string s in new[] { "Diamond", "HoaQua", "AiCap" })
                Engine.RegisterScene(s, () => Make("DimondController", null, typeof(DimondController)));
            Engine.RegisterScene("Lobby", () => Make("LobbyController", null, typeof(LobbyController)));
            // Registered with a null value: the engine knows the path only.
            Engine.RegisterBundleAsset("aicap-scene", "Assets/Scenes/AiCap.unity", null);

            // The HUD: a canvas holding the menu (HUDCanvas, "HUD"), its dialogs, the message dialog, the ticker and the old Tai Xiu parts.
            Engine.RegisterBundleAsset("hudcanvas", "HUDCanvas", Engine.Asset(() =>
            {
                // Each Make below is outermost, so a part's moves and refs resolve before the next
                // part exists. Refs from HUD reach HUD's own field objects, which are roots'
                // children because HUDCanvas is in Tables.Up, but not ModalPanel or later parts.
                GameObject root = Make("HUDCanvas", null, typeof(Canvas));
                Make("HUD", root.transform, typeof(HUDCanvas));
                Make("ModalPanel", root.transform, typeof(ModalPanel));
                Make("TextRunner", root.transform, typeof(TextRunnerLoop));
                Make("TaiXiuManager", root.transform, typeof(MiniTaiXiuManager));
                Make("TaiXiuRank", root.transform, typeof(TaiXiuMiniRank));
                // Turned off once its tree, hooks and refs are complete.
                Make("ConnectDailog", root.transform, typeof(ConnectDailog)).SetActive(false);
                return root;
            }));

            // Resources prefabs
            Engine.RegisterResource("Prefaps/Game/GameIcon", Prefab("GameIcon", typeof(GameIcon), typeof(Button), typeof(Image)));
            // Prefab builds each asset now, once, outside the scene. The listed components are
            // added in order, and the client's own types are wired.
            Engine.RegisterResource("Prefaps/Sales/BtnAds", Prefab("BtnAds", typeof(Image), typeof(Button), typeof(LoadImgEvent)));
            Engine.RegisterResource("Prefaps/Slot/News_Item", Prefab("News_Item", typeof(News)));
            Engine.RegisterResource("Prefaps/Lobby/TableIcon", Prefab("TableIcon", typeof(TableIcon), typeof(Button)));
            Engine.RegisterResource("Prefaps/Notification", Prefab("Notification", typeof(NotificationShowInstance)));
            Engine.RegisterResource("Prefaps/ModalInputRoomPassword", Prefab("ModalInputRoomPassword", typeof(ModalInputRoomPasswordInstance)));
            Engine.RegisterResource("Prefaps/Fading", Engine.Asset(() =>
            {
                // The tag is set after Make returns, when the tree is finished.
                GameObject g = Make("Fading", null, typeof(Image), typeof(Fading));
                g.tag = "FadeScene";
                return g;
            }));
            Engine.RegisterResource("Prefaps/ModalLoading", Engine.Asset(() =>
            {
                GameObject g = Make("ModalLoading", null, typeof(Image));
                // Kid does not finish a tree, but a Text child queues nothing.
                Kid(g, "Text", typeof(Text)).GetComponent<Text>().text = "Đang tải...";
                return g;
            }));
            Engine.RegisterResource("Prefaps/MiniGame/GameMiniCanvas", Engine.Asset(() =>
            {
                GameObject root = Make("GameMiniCanvas", null, typeof(Canvas));
                // Built as its own outermost Make, so its tree finishes under the canvas root.
                Make("MiniGameManager", root.transform, typeof(MiniGameManager));
                return root;
            }));
            // Tai Xiu ranking row: medal, avatar frame > avatar, name, amount.
            Engine.RegisterResource("Prefaps/TaiXiu/RankItem", Engine.Asset(() =>
            {
                // No components: only a Transform, with plain children below.
                GameObject g = Make("RankItem", null);
                Kid(g, "Medal", typeof(Image));
                // The inner Kid returns AvatarFrame, which then receives Avatar.
                Kid(Kid(g, "AvatarFrame"), "Avatar", typeof(Image));
                Kid(g, "Name", typeof(Text));
                Kid(g, "Cash", typeof(Text));
                return g;
            }));

            // Sprites the code loads by path: card faces, avatars, medals, icons.
            foreach (string color in new[] { "den", "do" })
            {
                // 2 colors × 16 ranks give 32 sprites, and the next loop adds 2 × 3 = 6.
                foreach (string rank in new[] { "at", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "j", "q", "k" })
                    Sprite("Sprites/quanbai/" + rank + color);
                foreach (string face in new[] { "j", "q", "k" }) Sprite("Sprites/quanbai/quan" + face + color);
            }
            // 4 × 2 = 8 more. With the 10 avatars, 6 misc and 6 icons below, that makes 68
            // sprites.
            foreach (string suit in new[] { "bich", "tep", "co", "ro" })
            {
                Sprite("Sprites/quanbai/" + suit + "to");
                Sprite("Sprites/quanbai/" + suit + "be");
            }
            for (int i = 0; i <= 9; i++) Sprite("Sprites/avatar/" + i);
            foreach (string s in new[] { "Game/ppup-xephang-1", "Game/ppup-xephang-2", "Game/ppup-xephang-3", "Game/icon_xu", "PopUp/clock", "PopUp/icon_star" })
                Sprite("Sprites/" + s);
            foreach (string s in new[] { "Diamond", "HoaQua", "AiCap", "MiniPoker", "BaCay", "TaiXiu" })
                Sprite("Sprites/GameIcon/icon_" + s);
        }

        /// <summary>
        /// The name is the last path segment, so "Sprites/avatar/3" becomes "3", which Host's show
        /// prints for an Image.
        /// </summary>
        static void Sprite(string path) { Engine.RegisterResource(path, new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) }); }
    }
}
