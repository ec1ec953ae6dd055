/*
 * Tests the options screen: the volume rows and their limits, the stats page, the tutorials, and
 * the BACK row and Circle, which both save. Scripts go through GameRun, and the saved values are
 * checked with GameSettings.LoadData. Further tests check that a later run starts from the saved
 * progress, which track each screen starts, a full SaveData/LoadData round trip, and the order in
 * which MusicManager's game jukebox plays its tracks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Nereid;
using Timer = Nereid.Timer;
using Xunit;

namespace OMGZ.Tests
{
	public class OptionsTests
	{
		/// <summary>
		/// From the main menu, Down moves to OPTIONS and Cross opens it.
		/// </summary>
		private const string ToOptions = GameRun.ToMainMenu + "Down\nwait 10\nCross\nwait 200\n";

		/// <summary>
		/// Joins count copies of step, for long runs of presses in scripts and in expected output.
		/// </summary>
		private static string Repeat(string step, int count)
		{
			return string.Concat(Enumerable.Repeat(step, count));
		}

		// The pad, sound and music lines only (a level prints more).
		private static string Events(string output, string kinds = "pad|sound|music")
		{
			// Keeps only the lines that start with one of the given kinds. Passing "music" alone
			// gives the sequence of tracks started.
			return string.Concat(Regex.Matches(output, "^(" + kinds + "): .*\n", RegexOptions.Multiline).Select(m => m.Value));
		}

		[Fact]
		public void OptionsVolumesStayWithin0To10AreSavedAndStartTheNextRun()
		{
			GameRun.Start();

			// MUSIC 3 → 10 (one Right too many), SFX 5 → 0 (one Left too many), ○ saves
			string output = GameRun.Run(ToOptions + "Down\nwait 5\n" + Repeat("Right\nwait 5\n", 8) + "Up\nwait 5\n" + Repeat("Left\nwait 5\n", 6) + "Circle\nwait 60\n");

			// The Right presses on MUSIC print no sound, while every Left on SFX does, the clamped
			// sixth included.
			Assert.Contains("pad: Cross\nsound: Player_Rifle_Fire.wav\npad: Down\nsound: Menu_Movement.wav\n" + Repeat("pad: Right\n", 8) + "pad: Up\nsound: Menu_Movement.wav\n" + Repeat("pad: Left\nsound: Menu_Movement.wav\n", 6) + "pad: Circle\nsound: Menu_Cancel.wav\n", output);
			GameSettings.Instance.LoadData();
			Assert.Equal(0.0f, GameSettings.Instance.GetEffectsVolume());
			Assert.Equal(1.0f, GameSettings.Instance.GetMusicVolume());

			// The next run's options start there: SFX stays 0 on Left, MUSIC stays 10 on Right, then BACK saves
			output = GameRun.Run(ToOptions + "Left\nwait 5\nDown\nwait 5\nRight\nwait 5\n" + Repeat("Down\nwait 5\n", 3) + "Cross\nwait 60\n", freshSave: false);

			Assert.Contains("pad: Left\nsound: Menu_Movement.wav\npad: Down\nsound: Menu_Movement.wav\npad: Right\n" + Repeat("pad: Down\nsound: Menu_Movement.wav\n", 3) + "pad: Cross\nsound: Menu_Cancel.wav\n", output);
			GameSettings.Instance.LoadData();
			Assert.Equal(0.0f, GameSettings.Instance.GetEffectsVolume());
			Assert.Equal(1.0f, GameSettings.Instance.GetMusicVolume());
		}

		[Fact]
		public void StatsOpenFromTheOptionsWithTheSavesStatsAndReturn()
		{
			GameRun.Start();
			// Each stat is set to a distinct small value, so a field read back from the wrong
			// place would show.
			GameSettings.Instance.DefaultGameSettings();
			GameSettings.Instance.IncrementPlainZombiesKilled();
			GameSettings.Instance.IncrementTotalZombiesKilled();
			GameSettings.Instance.IncrementBarrelsExploded();
			GameSettings.Instance.IncrementShotsFired();
			GameSettings.Instance.IncrementDeathFromFire();
			GameSettings.Instance.SetHighestChain(7);
			GameSettings.Instance.IncrementGoldTrophiesAcquired();
			GameSettings.Instance.IncrementMoneyAccumulated(250);
			GameSettings.Instance.SaveData();

			// STATS, ○ back to the options (Down moves there), ○ saves
			string output = GameRun.Run(ToOptions + "Down\nwait 5\nDown\nwait 5\nCross\nwait 300\nCircle\nwait 300\nDown\nwait 5\nCircle\nwait 60\n", freshSave: false);

			Assert.Contains("pad: Down\nsound: Menu_Movement.wav\npad: Down\nsound: Menu_Movement.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\npad: Circle\nsound: Menu_Cancel.wav\npad: Down\nsound: Menu_Movement.wav\npad: Circle\nsound: Menu_Cancel.wav\n", output);
			// Defaults are restored before loading, so the values checked can only come from the
			// file.
			GameSettings.Instance.DefaultGameSettings();
			GameSettings.Instance.LoadData();
			StatsData stats = GameSettings.Instance.GetStatsData();
			Assert.Equal(new long[] { 1, 1, 1, 1, 1, 7, 1, 250 }, new long[] { stats.m_iPlainZombiesKilled, stats.m_iTotalZombiesKilled, stats.m_iBarrelsExploded, stats.m_iShotsFired, stats.m_iDeathsFromFire, stats.m_iHighestChain, stats.m_iGoldTrophies, stats.m_iMoneyAccumulated });
		}

		[Fact]
		public void TutorialsTurnTheirPagesAndReturnToTheListThenTheOptions()
		{
			// Page turns print no sound. Each later tutorial starts with Down from the list, which
			// keeps its cursor on the tutorial just left.
			string gameplay = "Cross\nwait 220\n" + Repeat("Right\nwait 10\n", 8) + "wait 220\n";
			string controls = "Down\nwait 5\nCross\nwait 220\nRight\nwait 10\nLeft\nwait 10\nCross\nwait 10\nCross\nwait 10\nCross\nwait 220\n";
			string levelSelect = "Down\nwait 5\nCross\nwait 220\nRight\nwait 10\nCircle\nwait 220\n";
			string upgrades = "Down\nwait 5\nCross\nwait 220\n" + Repeat("Cross\nwait 10\n", 3) + "wait 220\n";

			// Three Downs reach TUTORIALS. At the end, Circle leaves the list, and Down shows the
			// options are active again.
			string output = GameRun.Run(ToOptions + "Down\nDown\nDown\nCross\nwait 300\n" + gameplay + controls + levelSelect + upgrades + "Circle\nwait 280\nDown\nwait 5\n");

			string pick = "pad: Down\nsound: Menu_Movement.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\n";
			Assert.Contains("pad: Cross\nsound: Player_Rifle_Fire.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\n" + Repeat("pad: Right\n", 8)
				+ pick + "pad: Right\npad: Left\npad: Cross\npad: Cross\npad: Cross\n"
				+ pick + "pad: Right\npad: Circle\n"
				+ pick + "pad: Cross\npad: Cross\npad: Cross\n"
				+ "pad: Circle\nsound: Menu_Cancel.wav\npad: Down\nsound: Menu_Movement.wav\n", output);
		}

		[Fact]
		public void ANewRunLoadsTheSavedProgress()
		{
			GameRun.Start();
			GameSettings.Instance.DefaultGameSettings();
			GameSettings.Instance.SetPercentageComplete(70, 1);
			GameSettings.Instance.UnlockLevel(3);
			GameSettings.Instance.SaveData();

			// CONTINUE: level 1 has a score, so no intro comic; Right to level 3, unlocked, ✕ plays it
			string output = GameRun.Run(GameRun.ToMainMenu + "Cross\nwait 400\nRight\nwait 10\nCross\nwait 400\n", freshSave: false);

			// The level prints more than pad, sound and music lines, so only those are compared.
			// With level 1 at 70 %, there is no comic, and level 3 opens with dont_look_back.
			Assert.Contains("pad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: yard_stomp.mp3\npad: Right\nsound: Menu_Movement.wav\npad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: dont_look_back.mp3\n", Events(output));
		}

		[Fact]
		public void EachScreenStartsItsTrackAndTheLevelsJukeboxMovesOn()
		{
			// CONTINUE on a fresh save: the intro comic, Start skips it, level select, ✕ on level 1
			string output = GameRun.Run(GameRun.ToMainMenu + "Cross\nwait 400\nStart\nwait 400\nCross\nwait 500\n");

			Assert.Contains("pad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: hot_rods.mp3\npad: Start\nsound: Player_Rifle_Fire.wav\nmusic: yard_stomp.mp3\npad: Cross\nsound: Player_Rifle_Fire.wav\nmusic: dont_look_back.mp3\n", Events(output));
			// During the 500-frame wait in level 1, the jukebox moves on through the_3rd_place and
			// crypt_creeper in list order.
			Assert.StartsWith("music: drama_rama.mp3\nmusic: hot_rods.mp3\nmusic: yard_stomp.mp3\nmusic: dont_look_back.mp3\nmusic: the_3rd_place.mp3\nmusic: crypt_creeper.mp3\n", Events(output, "music"));
		}

		[Fact]
		public void SaveDataRoundTripsThroughLoadData()
		{
			GameRun.Start();
			GameSettings settings = GameSettings.Instance;
			settings.DefaultGameSettings();
			settings.UnlockLevel(5);
			settings.SetPercentageComplete(80, 4);
			settings.SetLevelTrophy(4, eLevelTrophy.eGold);
			settings.UnlockEndingB();
			// The money is 100 + 900, less 50 for the fat tier bought just below, giving the 950
			// checked after the reload.
			settings.IncrementMoney(900);
			settings.UpgradeFatZombie();
			settings.SetEffectsVolume(0.2f);
			settings.SetMusicVolume(0.8f);
			settings.IncrementRiflemanZombiesKilled();
			settings.IncrementDeathFromBullet();
			settings.SetHighestChain(12);
			settings.SaveData();

			// Reset first, so every assert below checks what LoadData read back.
			settings.DefaultGameSettings();
			settings.LoadData();

			Assert.True(settings.IsLevelUnlocked(5));
			Assert.Equal(80, settings.GetPercentageComplete(4));
			Assert.Equal(eLevelTrophy.eGold, settings.GetLevelTrophy(4));
			Assert.True(settings.IsEndingBUnlocked());
			Assert.Equal(950, settings.GetPlayerMoney());
			Assert.Equal(1, settings.GetFatZombieUpgrade());
			Assert.Equal(0.2f, settings.GetEffectsVolume());
			Assert.Equal(0.8f, settings.GetMusicVolume());
			StatsData stats = settings.GetStatsData();
			// SetHighestChain(12) is expected to show in both the highest chain and the total
			// chain kills. The fat upgrade counts as one upgrade and 50 spent.
			Assert.Equal(new long[] { 1, 1, 12, 12, 1, 50 }, new long[] { stats.m_iRiflemanZombiesKilled, stats.m_iDeathsFromBullets, stats.m_iHighestChain, stats.m_iTotalChainKills, stats.m_iUpgradesAcquired, stats.m_iMoneySpent });
		}

		[Fact]
		public void TheJukeboxPlaysTheNextGameTrackWhenOneEnds()
		{
			GameRun.Start();
			string[] tracks = { "dont_look_back.mp3", "the_3rd_place.mp3", "crypt_creeper.mp3", "the_axeman_cometh.mp3", "eerie40.mp3" };
			StringWriter printed = new StringWriter();
			TextWriter console = Console.Out;
			// The music lines are printed by the sound thread while this loop reads them, so the
			// writer is wrapped in a synchronized one.
			Console.SetOut(TextWriter.Synchronized(printed));
			try
			{
				// The loop's timer gives the sound thread its frame time (fades move on)
				Thread.Sleep(50);
				Timer.Update();
				MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_Game, 1.0f);
				// Polls every 100 ms, for up to 200 tries (20 s), until six tracks have started.
				for (int i = 0; i < 200 && Regex.Matches(printed.ToString(), "^music: ", RegexOptions.Multiline).Count < 6; i++)
				{
					Thread.Sleep(100);
				}
			}
			finally
			{
				Console.SetOut(console);
			}

			// $ in multiline mode stops before \n, so a \r from a two-character newline is trimmed
			// off.
			string[] played = Regex.Matches(printed.ToString(), "^music: (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value.TrimEnd('\r')).ToArray();
			Assert.Equal(6, played.Length);
			// The jukebox may start on any of the five tracks, so the run is checked from wherever
			// it starts.
			int first = Array.IndexOf(tracks, played[0]);
			Assert.True(first >= 0, played[0]);
			// Six tracks in a row, wrapping round the list: starting at index 3, the order is 3,
			// 4, 0, 1, 2, 3.
			Assert.Equal(Enumerable.Range(first, 6).Select(i => tracks[i % 5]), played);
		}
	}
}
