/*
 * Tests the login chain: a device login over HTTP gives a user id, a login code and a game port,
 * the game server login uses that code, and the home screen is built from what comes back. The
 * tests swap single response files through Data to reach the failure branches: an empty code, a
 * refused port, a lost connection and LOGIN error codes. The assertions count lines in
 * Host.Output, so the number of device and server logins is what is checked. Calling Home a second
 * time in one test starts a new run, and its counts add to the earlier ones.
 */
using System.IO;
using System.Linq;
using Player;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Holds Host.Output's lock while counting, so a writer that locks the same list cannot add
        /// lines during the count.
        /// </summary>
        static int Count(string text) { lock (Host.Output) return Host.Output.Count(l => l.Contains(text)); }

        /// <summary>
        /// A login-by-device reply for guest-0001 with the chosen code and port; the tests use an
        /// empty code and port 9999 to reach the failure branches.
        /// </summary>
        static string Device(string code, string port)
        {
            return "{\"messages\":[],\"data\":{\"userId\":\"guest-0001\",\"gameLoginCode\":\"" + code + "\",\"gamePort\":\"" + port + "\"}}";
        }

        [Fact]
        public void GuestLoginReachesHome()
        {
            Home();
            Assert.Equal("Games", Engine.ActiveScene);
            Assert.Equal("guest-0001", StaticData.user.userId);
            Assert.True(Printed("/main/user/login-by-device"));
        }

        [Fact]
        public void GameServerLoginBuildsTheHomeScreen()
        {
            Home();
            // The game login uses the code from the device reply, glc-guest-0001.
            Assert.True(Printed("\"loginCode\":\"glc-guest-0001\""));
            Transform icons = Find("GameController/PanelGameList").transform;
            Assert.Equal(6, icons.childCount);
            Assert.Equal("icon_TaiXiu", icons.GetChild(5).Find("Icon").GetComponent<Image>().sprite.name);
            Assert.Equal("1900 0000", StaticData.HOT_LINE);
            Assert.Equal(50000, StaticData.baseUser.balances.RUB);
            Assert.Contains(StaticData.BroadCastListItem, b => b.content == "Khuyến mãi nạp thẻ cuối tuần");
            Assert.Equal(StaticData.eventInfo.Length, Find("HUDCanvas/ListAds").transform.childCount);
            Assert.Contains(Host.Sfs.Requests, r => r.Cmd == "VQMM_GET_STATE");
            Assert.True(Printed("/blaze/user/get-mail-inbox"));
        }

        // no login code, or no game server at the address: back to the guest login
        [Fact]
        public void EmptyCodeOrRefusedConnectionGoesBackToLogin()
        {
            // With an empty code no SFS LOGIN is sent, and the device login is repeated.
            Home(Data(("http/main/user/login-by-device.json", Device("", "9933"))));
            Assert.False(Printed("SFS> LOGIN"));
            Assert.True(Count("/login-by-device") > 1);

            // Port 9999 gives a refused connection; closing the alert leads to a second device
            // login.
            Home(Data(("http/main/user/login-by-device.json", Device("glc", "9999"))));
            Assert.Equal("Không kết nối được tới máy chủ, vui lòng thử lại sau.", Alert);
            Run("click " + Box + "bottomPanel/btn2");
            Run("run 1");
            Assert.Equal(2, Count("/login-by-device"));
        }

        // the reason of a lost connection picks the text; closing logs in again
        [Fact]
        public void ConnectionLostShowsItsReasonThenLogsInAgain()
        {
            Home();
            Run("push event CONNECTION_LOST {\"reason\":\"idle\"}");
            Run("run 1");
            Assert.Contains("không thực hiện thao tác nào", Alert);
            Run("click " + Box + "bottomPanel/btn2");
            Run("run 5");
            // Two LOGIN lines: the first session and the one after closing the idle alert.
            Assert.Equal(2, Count("SFS> LOGIN"));
            Run("push event CONNECTION_LOST {\"reason\":\"kick\"}");
            Run("run 1");
            Assert.Equal("Tài khoản của bạn đã đăng nhập vào hệ thống trên thiết bị khác.", Alert);
        }

        // one retry with the code from user/request-glc (or a new device login without it), then the dialog
        [Fact]
        public void LoginErrorRetriesOnceThenShowsTheDialog()
        {
            // Both LOGINs fail: the first uses the code from the device login, the retry uses
            // glc-guest-0002 from request-glc, and then the dialog appears.
            string data = Data(("sfs/LOGIN.json", "{\"error\":{\"errorCode\":2,\"errorMessage\":\"x\"}}"));
            Home(data);
            Assert.True(Printed("/main/user/request-glc"));
            Assert.True(Printed("\"loginCode\":\"glc-guest-0002\""));
            Assert.Equal(2, Count("SFS> LOGIN"));
            Assert.Equal("Không kết nối được tới máy chủ, vui lòng thử lại sau.", Alert);

            // Without request-glc's reply the retry comes from a new device login, and LOGIN is
            // still sent only twice.
            File.Delete(Path.Combine(data, "http/main/user/request-glc.json"));
            Home(data);
            Assert.Equal(2, Count("/login-by-device"));
            Assert.Equal(2, Count("SFS> LOGIN"));
        }

        // code 6 shows the server's message without a retry
        [Fact]
        public void LoginErrorSixShowsTheServerMessage()
        {
            Home(Data(("sfs/LOGIN.json", "{\"error\":{\"errorCode\":6,\"errorMessage\":\"Tài khoản đang bị khóa\"}}")));
            Assert.Equal("Tài khoản đang bị khóa", Alert);
            Assert.False(Printed("request-glc"));
            Assert.Equal(1, Count("SFS> LOGIN"));
        }
    }
}
