using Xunit;

namespace Dart.GameApp.Tests
{
	public class StartTests
	{
		[Fact]
		public void IntroTapOpensTheLobby()
		{
			TestGame.Lobby();
			AppLogic.Instance.GoIntro();
			TestGame.Run("click GameStartButton");

			Assert.False(AppLogic.Instance.GetIntroUiTransform().gameObject.activeSelf);
			Assert.Equal("Lv-1. Zalronix", TestGame.Text("ImageHeroFace1"));
			Assert.Empty(UnityEngine.FrameDriver.Errors);
		}
	}
}
