/*
 * Music track identifiers, numbered from zero in declared order.
 */
namespace OMGZ
{
	public enum EMusicTrack
	{
		eMT_Game1,
		eMT_Game2,
		eMT_Game3,
		eMT_Game4,
		eMT_Game5,
		eMT_FrontEnd,
		eMT_LevelSelect,
		eMT_Intro,
		eMT_BadEnding,
		eMT_NormalEnding,
		eMT_GoodEnding,
		eMT_None,
		eMT_Game,
		/// <summary>
		/// Five, counting eMT_Game1 to eMT_Game5; same value as eMT_FrontEnd.
		/// </summary>
		eMT_GameMusicTrackCount = 5
	}
}
