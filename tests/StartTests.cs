/*
 * Xunit tests that drive the game through GameRun, checking that music, pad and sound lines are
 * logged in order and that every level's data is loaded after start.
 */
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
		public void StartPreloadsEveryLevel()
		{
			GameRun.Start();

			// Levels are indexed from 1 through k_iNumLevels inclusive, and each one's ID must
			// equal its index.
			for (uint i = 1; i <= GameSettings.k_iNumLevels; i++)
				Assert.Equal((int)i, LevelManager.Instance.GetLevelData(i).m_iLevelID);
		}
	}
}
