/*
 * Tests of the boot flow: each gets a data folder from Data, starts the game through Host.Start,
 * Boot or Home, advances game time with Run commands, then checks texts, scenes, objects and
 * static settings. Events prepares a folder whose server time and event lists put one golden-hour
 * frame at chosen clock times, so the two golden-hour tests differ only in that frame.
 */
using System;
using System.IO;
using Player;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class BootTests
    {
        // The sample with a golden-hour event (one daily frame) and a plain event, jackpot events, and the server time today 10:00 local.
        static string Events(string begin, string end, string jackpots = "[]")
        {
            // Today at 10:00 local time in Unix milliseconds: a frame from 000000 to 235959
            // contains it, while one starting at 200000 is still ahead, shown by the last test as
            // 20h:0m:0s.
            long now = new DateTimeOffset(DateTime.Today.AddHours(10)).ToUnixTimeMilliseconds();
            string d = Data(("sfs/GET_TIME.json", "{\"params\":{\"date_time\":" + now + "}}"));
            WithLogin(d, "jackpotEvent", jackpots);
            // fromTime 0 and toTime 9e15 reach far beyond today's millisecond time, so only the
            // daily frame decides whether the golden hour runs.
            return WithLogin(d, "jsonDataEvent", "[{\"id\":\"g\",\"title\":\"Giờ Vàng\",\"eventType\":\"goldTime\",\"eventData\":{\"fromTime\":0,\"toTime\":9e15,\"cfgData\":{\"timeFrames\":[{\"beginTime\":\""
                + begin + "\",\"endTime\":\"" + end + "\",\"enabled\":true}]}}},{\"id\":\"n\",\"title\":\"Nạp thẻ\",\"eventType\":\"normal\"}]");
        }

        // two new bundles; the stand-in's downloads jump from 0 to 1, so the first one is reported half done
        [Fact]
        public void BootDownloadsNewBundlesWithProgressAndKeepsTheHud()
        {
            Host.Start(Data(("http/bundles/Android/Android.json", "hudcanvas 1\nextra 1"), ("http/bundles/Android/extra.json", "{}")));
            // At most 500 steps of 0.02 s, 10 s of game time, waiting for the download's first
            // progress report.
            for (int i = 0; i < 500; i++)
            {
                GameResourcesManager gm = GameResourcesManager.instance;
                // Reset to -1 before each step, so a value of 0 or more afterwards can only have
                // been written during that step.
                if (gm) gm.currentProgress = -1;
                Run("run 0.02");
                if (gm && gm.currentProgress >= 0) break;
            }
            // Setting the first of two bundles to half done gives (0.5 + 0) / 2 = 25% overall, the
            // text checked next.
            GameResourcesManager.instance.currentProgress = 0.5f;
            Run("run 0.02");
            Assert.Equal("Cập nhật 25%...", Txt("LoadData/objLoading/loadingText"));
            Run("run 5");
            Assert.Equal("Hoàn thành!", Txt("LoadData/objLoading/loadingText"));
            Assert.True(Printed("GET /bundles/Android/extra"));
            Assert.NotNull(Find("HUDCanvas/HUD"));
            Assert.Equal("1900 0000", Config.KW_CONTACT_PHONE);
            Assert.Equal(1, StaticData.CARD_BUY_ENABLED);
        }

        // the app config cannot be fetched; a reply without its data object keeps the default switches and goes on
        [Fact]
        public void BootWithoutAppConfigShowsConnectionErrorAndWithoutItsDataGoesOn()
        {
            string d = Data();
            // Without the config reply its fetch fails, which stops the boot at a connection-error
            // dialog before any HUD exists.
            File.Delete(Path.Combine(d, "http/main/cms/get-game-app-config.json"));
            Boot(d);
            Assert.Equal("LỖI KẾT NỐI", Txt("ModalPanel/modalPanelObject/Box/txtTitle"));
            Assert.Null(Find("HUDCanvas"));
            Boot(Data(("http/main/cms/get-game-app-config.json", "{}")));
            Assert.NotNull(Find("HUDCanvas/HUD"));
        }

        [Fact]
        public void GuestLoginPassesThroughTheLoadingScene()
        {
            Boot();
            Run("call HUDCanvas/LogIn PlayNow_Onclick");
            // 0.06 s is enough to reach the Loading scene but not to leave it; the next second
            // reaches Games with the bar full.
            Run("run 0.06");
            Assert.Equal("Loading", Engine.ActiveScene);
            Assert.Equal("LOADING...", Txt("LoadScene/loadingUI/loadingText"));
            Image bar = Get<Image>("LoadScene/loadingUI/loadingProgbar");
            Run("run 1");
            Assert.Equal("Games", Engine.ActiveScene);
            Assert.Equal(1f, bar.fillAmount);
        }

        [Fact]
        public void TaiXiuStateShowsOnTheHomeIcon()
        {
            Home();
            Run("push MINI_TAI_XIU_HOME_STATE {\"timeWaiting\":60,\"timeRemain\":30,\"taiTotalCash\":120000,\"xiuTotalCash\":80000}");
            Run("run 1");
            GameIcon icon = Find("GameController/PanelGameList").transform.GetChild(5).GetComponent<GameIcon>();
            Assert.Equal("30", icon.txtTime.text);
            Assert.Equal("120,000", icon.txtTai.text);
            // Tile 5 is the Tai Xiu tile; timeRemain 30 of timeWaiting 60, one second later, gives
            // a fill of 29/60 ≈ 0.483, compared to two decimal places.
            Assert.Equal(29f / 60, icon.TimeDownImg.fillAmount, 2);
            Run("push MINI_TAI_XIU_CAN_CUA_HOME {}");
            Run("run 0.1");
            Assert.Equal("Chờ cân cửa...", icon.txtTime.text);
            Assert.Equal("80,000", icon.txtTai.text);
            Run("push GLOBAL_MESSAGE {\"TAI_XIU\":1,\"SCORE\":12}");
            Run("run 0.1");
            Assert.True(icon.TaiXiuImgShow.gameObject.activeSelf);
            Assert.Equal("taiShowImg", icon.TaiXiuImgShow.sprite.name);
        }

        // a golden hour running now shows its icon, and the jackpot events still mark their own game's icon at their bet's slot (one GET_TIME for all events)
        [Fact]
        public void GoldenHourRunningShowsItsIconAndJackpotBadgesGoOnTheirGames()
        {
            Home(Events("000000", "235959", "[{\"roomName\":\"HoaQua\",\"betCoin\":10000,\"value\":3,\"startTime\":0,\"endTime\":9e15}]"));
            Assert.Single(Host.Sfs.Requests, r => r.Cmd == "GET_TIME");
            Assert.True(Find("HUDCanvas/ItemGioVang").activeSelf);
            Transform icons = Find("GameController/PanelGameList").transform;
            // The HoaQua jackpot goes on tile 1 at badge slot 2 for its bet of 10000, stored as
            // its value 3 in checkJackpotEvent[1][2]; tile 2 gets no badge.
            Assert.True(icons.GetChild(1).GetComponent<GameIcon>().imgJackPot[2].gameObject.activeSelf);
            Assert.False(icons.GetChild(2).GetComponent<GameIcon>().imgJackPot[2].gameObject.activeSelf);
            Assert.Equal(3, StaticData.checkJackpotEvent[1][2]);
        }

        // a frame still to come shows its start
        [Fact]
        public void GoldenHourAheadShowsItsStart()
        {
            // From 20:00 to 21:00 while the server time is 10:00, so the frame has not begun.
            Home(Events("200000", "210000"));
            Assert.Equal("20h:0m:0s", Txt("HUDCanvas/ItemGioVang/txtTime"));
        }
    }
}
