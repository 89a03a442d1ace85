using TELRINIA.Utility;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class LoginTests
    {
        [Fact]
        public void GuestLoginReachesHome()
        {
            Home();
            Assert.Equal("Games", UnityEngine.Engine.ActiveScene);
            Assert.Equal("guest-0001", StaticData.user.userId);
            Assert.True(Printed("/main/user/login-by-device"));
        }
    }
}
