using Xunit;

namespace OMGZ.Tests
{
	public class StartTests
	{
		[Fact]
		public void IntroPreloadsThenTheMainMenuPlaysItsTrackAndMoves()
		{
			string output = GameRun.Run(GameRun.ToMainMenu + "Down\nwait 5\nUp\nwait 5\n");

			Assert.Contains("music: drama_rama.mp3\npad: Down\nsound: Menu_Movement.wav\npad: Up\nsound: Menu_Movement.wav\n", output);
		}

		[Fact]
		public void StartLoadsEveryLevelAndTheDefaultSave()
		{
			GameRun.Start();

			Assert.Equal(81, LevelManager.Instance.GetLevelData(81).m_iLevelID);
			Assert.True(GameSettings.Instance.IsLevelUnlocked(1));
			Assert.False(GameSettings.Instance.IsLevelUnlocked(2));
		}
	}
}
