using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class LoginScreenTests
    {
        [Fact]
        public void LoginScreenShowsVersionLanguagesAndButtonsOnceTheStatusFileLoaded()
        {
            using (new Server()) Isolated.Run(GetType(), nameof(LoginScreen));
        }

        public static void LoginScreen()
        {
            var game = new Game();
            Assert.True(game.RunUntil(() => game.Login.LoginBtnsObj.activeSelf));

            Assert.Equal("v1.13.2", game.Login.UIVersion.text);
            Assert.Equal(3, game.Login.Dropdown_Language.options.Count);
            Assert.True(game.Login.BtnGuest.activeSelf);
            Assert.False(game.Login.BtnPlayNow.activeSelf);
        }

        [Fact]
        public void WithoutTheServerTheRetryMessageShowsAndTheNextTryGetsPastIt()
        {
            Isolated.Run(GetType(), nameof(RetryMessage));
        }

        public static void RetryMessage()
        {
            var game = new Game();
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Equal(DefaultString.Get(4), game.Text(Game.SystemMessage + "/Content"));
            Assert.False(game.Login.LoginBtnsObj.activeSelf);

            using (new Server())
            {
                game.Click(Game.SystemMessage + "/Enter");
                Assert.True(game.RunUntil(() => game.Login.LoginBtnsObj.activeSelf));
                Assert.Null(game.Find(Game.SystemMessage));
            }
        }
    }
}
