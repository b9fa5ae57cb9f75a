using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class LoginScreenTests
    {
        [Fact]
        public void LoginScreenShowsVersionLanguagesAndButtonsOnceTheStatusFileLoaded()
        {
            using (var game = new Game())
            {
                Assert.True(game.RunUntil(() => game.Login.LoginBtnsObj.activeSelf));

                Assert.Equal("v1.13.2", game.Login.UIVersion.text);
                Assert.Equal(3, game.Login.Dropdown_Language.options.Count);
                Assert.True(game.Login.BtnGuest.activeSelf);
                Assert.False(game.Login.BtnPlayNow.activeSelf);
            }
        }

        [Fact]
        public void WithoutTheServerTheRetryMessageShowsAndTheNextTryGetsPastIt()
        {
            using (var game = new Game(serverUp: false))
            {
                const string panel = "MainCanvas/SystemMsgLayer/MessagePanel(Clone)";
                Assert.True(game.RunUntil(() => game.Find(panel) != null));
                Assert.Equal(DefaultString.Get(4), game.Find(panel + "/Content").GetComponent<Text>().text);
                Assert.False(game.Login.LoginBtnsObj.activeSelf);

                game.StartServer();
                Player.Run(1f);
                Assert.True(UIInput.Click(game.Find(panel + "/Enter")));

                Assert.True(game.RunUntil(() => game.Login.LoginBtnsObj.activeSelf));
                Assert.Null(game.Find(panel));
            }
        }
    }
}
