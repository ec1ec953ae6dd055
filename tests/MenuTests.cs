/*
 * Plays scripted pad input through the main menu's NEW GAME erase prompt, CONTINUE and SCENES, and
 * compares the pad, sound and music lines GameRun prints. Most tests first write a save through
 * GameSettings and then run with freshSave false, so the menus start from it. Afterwards they
 * reload the save or compare its bytes. The last test calls CutScene directly and needs no run.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace OMGZ.Tests
{
	public class MenuTests
	{
		// NEW GAME, then the erase prompt once it has slid in (about 80 frames).
		private const string ToErasePrompt = "Up\nwait 30\nCross\nwait 100\n";

		/// <summary>
		/// Joins count copies of step; builds repeated script steps and repeated expected output
		/// lines alike.
		/// </summary>
		private static string Repeat(string step, int count)
		{
			return string.Concat(Enumerable.Repeat(step, count));
		}

		[Fact]
		public void NewGameYesWipesTheSaveThenTheIntroComicPanelByPanelThenLevelSelect()
		{
			// Leaves the save far from the defaults, so the wipe shows in every value checked
			// below.
			GameRun.Start();
			GameSettings.Instance.UnlockLevel(5);
			GameSettings.Instance.IncrementMoney(900);
			GameSettings.Instance.UnlockEndingA();
			GameSettings.Instance.SetMusicVolume(1.0f);
			GameSettings.Instance.SaveData();

			// Left moves the prompt from NO to YES, and Cross wipes the save and starts the intro
			// comic (hot_rods). Of the nine Crosses, eight turn panels silently and the ninth
			// fires and opens the level select.
			string output = GameRun.Run(GameRun.ToMainMenu + ToErasePrompt + "Left\nCross\nwait 200\n" + Repeat("Cross\n", 9) + "wait 200\n", freshSave: false);

			Assert.Contains("pad: Left\nsound: Menu_Movement.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: hot_rods.mp3\n"
				+ Repeat("pad: Cross\n", 8) + "pad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: yard_stomp.mp3\n", output);
			// Every value is back at its default, the music volume included: only level 1 is open,
			// the money is 100, and the volumes are 0.3 and 0.5.
			GameSettings.Instance.LoadData();
			Assert.True(GameSettings.Instance.IsLevelUnlocked(1));
			Assert.False(GameSettings.Instance.IsLevelUnlocked(5));
			Assert.Equal(100, GameSettings.Instance.GetPlayerMoney());
			Assert.False(GameSettings.Instance.IsEndingAUnlocked());
			Assert.Equal(0.3f, GameSettings.Instance.GetMusicVolume());
			Assert.Equal(0.5f, GameSettings.Instance.GetEffectsVolume());
		}

		[Fact]
		public void ErasePromptOpensOnNoAndNoOrCircleLeaveTheSaveUntouched()
		{
			GameRun.Start();
			GameSettings.Instance.DefaultGameSettings();
			GameSettings.Instance.IncrementMoney(900);
			GameSettings.Instance.SaveData();
			// Kept so the file can be compared byte for byte after the run.
			byte[] save = File.ReadAllBytes(GameRun.SavePath);

			// ✕ on NO; then YES picked but ○; then the prompt again, on NO, and ✕.
			string output = GameRun.Run(GameRun.ToMainMenu + ToErasePrompt + "Cross\nwait 200\n"
				+ "Cross\nwait 100\nLeft\nCircle\nwait 200\n"
				+ "Cross\nwait 100\nCross\nwait 200\n", freshSave: false);

			// The first Cross cancels because the prompt opens on NO. The later YES is backed out
			// of with Circle, and the third prompt is cancelled on NO again.
			Assert.Contains("pad: Cross\nsound: Menu_Cancel.wav\n"
				+ "pad: Cross\nsound: Player_Rifle_Fire.wav\npad: Left\nsound: Menu_Movement.wav\npad: Circle\nsound: Menu_Cancel.wav\n"
				+ "pad: Cross\nsound: Player_Rifle_Fire.wav\npad: Cross\nsound: Menu_Cancel.wav\n", output);
			Assert.DoesNotContain("hot_rods", output);
			Assert.Equal(save, File.ReadAllBytes(GameRun.SavePath));
		}

		[Theory]
		[InlineData(0, "pad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: hot_rods.mp3\npad: Start\nsound: Player_Rifle_Fire.wav\nmusic: yard_stomp.mp3\n")]
		[InlineData(50, "pad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: yard_stomp.mp3\npad: Start\n")]
		public void ContinuePlaysTheIntroComicFirstWhileLevelOneHasNoScore(int iPercent, string expected)
		{
			// With 0 % on level 1, CONTINUE plays the intro comic and Start skips it with a shot.
			// With 50 %, CONTINUE goes straight to yard_stomp, and Start there makes no sound.
			GameRun.Start();
			GameSettings.Instance.DefaultGameSettings();
			GameSettings.Instance.SetPercentageComplete(iPercent, 1);
			GameSettings.Instance.SaveData();

			string output = GameRun.Run(GameRun.ToMainMenu + "Cross\nwait 280\nStart\nwait 200\n", freshSave: false);

			Assert.Contains(expected, output);
		}

		[Fact]
		public void ScenesMenuRefusesLockedEndingsPlaysOpenOnesAndTheIntroThenReturns()
		{
			GameRun.Start();
			GameSettings.Instance.DefaultGameSettings();
			GameSettings.Instance.UnlockEndingA();
			GameSettings.Instance.SaveData();

			// Ending B (locked), Ending A (open, 7 panels), Ending C (locked), the Intro skipped with Start, ○.
			string output = GameRun.Run(GameRun.ToMainMenu + "Down\nDown\nCross\nwait 320\n"
				+ "Down\nCross\nUp\nRight\nCross\nwait 250\n" + Repeat("Cross\n", 7) + "wait 250\n"
				+ "Left\nCross\nRight\nCross\nwait 250\nStart\nwait 250\nCircle\nwait 200\n", freshSave: false);

			// Cross on a locked ending is silent. Ending A plays lost_in_florence: six Crosses
			// turn panels silently and the seventh leaves with a shot. The Intro is skipped by
			// Start, and Circle returns to the main menu.
			Assert.Contains("pad: Down\nsound: Menu_Movement.wav\npad: Cross\npad: Up\nsound: Menu_Movement.wav\n"
				+ "pad: Right\nsound: Menu_Movement.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: lost_in_florence.mp3\n"
				+ Repeat("pad: Cross\n", 6) + "pad: Cross\nsound: Player_Rifle_Fire.wav\n"
				+ "pad: Left\nsound: Menu_Movement.wav\npad: Cross\n"
				+ "pad: Right\nsound: Menu_Movement.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: hot_rods.mp3\n"
				+ "pad: Start\nsound: Player_Rifle_Fire.wav\npad: Circle\nsound: Menu_Cancel.wav\nmusic: drama_rama.mp3\n", output);
		}

		[Fact]
		public void AnEndingOpensUnderScenesOnlyOnceItHasPlayed()
		{
			GameRun.Start();
			GameSettings.Instance.DefaultGameSettings();

			Assert.False(GameSettings.Instance.IsEndingBUnlocked());
			// Entering the second ending unlocks ending B only; A and C stay locked.
			CutScene.Instance.SetScene(eScene.eEnding2);
			CutScene.Instance.Enter();

			Assert.False(GameSettings.Instance.IsEndingAUnlocked());
			Assert.True(GameSettings.Instance.IsEndingBUnlocked());
			Assert.False(GameSettings.Instance.IsEndingCUnlocked());
		}
	}
}
