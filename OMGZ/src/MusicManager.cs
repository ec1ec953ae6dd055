/*
 * Plays background music by moving the current track toward a wanted one over repeated Update
 * calls, which AppMain makes from its sound thread. SetMusicTrack only records the wanted track
 * and fade time. Update then fades the old track out, stops it, starts the new one and fades it up
 * to full volume. When a game track ends, the next track in the rotation is picked.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

using Nereid;

namespace OMGZ
{
	/// <summary>
	/// MusicManager class
	/// </summary>
	public class MusicManager
	{
		private static readonly MusicManager _instance = new MusicManager();

		public static MusicManager Instance
		{
			get
			{
				return _instance;
			}
		}

		static MusicManager()
		{

		}
		
		/// <summary>
		/// Indexed by (int)EMusicTrack, so the order here must match that enum.
		/// </summary>
		private string[] m_TrackName = {
			"GameData/Music/dont_look_back.mp3",
			"GameData/Music/the_3rd_place.mp3",
			"GameData/Music/crypt_creeper.mp3",
			"GameData/Music/the_axeman_cometh.mp3",
			"GameData/Music/eerie40.mp3",
			"GameData/Music/drama_rama.mp3",
			"GameData/Music/yard_stomp.mp3",
			"GameData/Music/hot_rods.mp3",
			"GameData/Music/lost_in_florence.mp3",
			"GameData/Music/high_tower.mp3",
			"GameData/Music/shoe_gazer.mp3"
		};

		private Bgm[] m_BGMTracks;
		
		private bool m_FadeRequested;
		private int m_MusicChoice;

		/// <summary>
		/// -1 means a single chosen track; otherwise it is the first enum value of the game
		/// rotation, which has m_JukeboxCount tracks.
		/// </summary>
		private int m_JukeboxBase;
		private int m_JukeboxCount;

		private EMusicTrack m_WantedMusicTrack;
		private EMusicTrack m_CurrentMusicTrack;

		private float m_FadeTime;

		public MusicManager()
		{
			m_WantedMusicTrack = EMusicTrack.eMT_None;
			m_CurrentMusicTrack = EMusicTrack.eMT_None;

			m_FadeRequested = false;

			m_MusicChoice = 0;

			m_FadeTime = 0.0f;
		}
		/// <summary>
		/// Must run before Update starts a track, since Update indexes m_BGMTracks.
		/// </summary>
		public void Initialise()
		{
			m_BGMTracks = new Bgm[m_TrackName.Length];

			for ( int l_i = 0; l_i < m_TrackName.Length; l_i++ )
			{
				m_BGMTracks[l_i] = new Bgm( "/Application/" + m_TrackName[l_i] );
			}
		}

		public void Update()
		{
			if ( m_WantedMusicTrack != m_CurrentMusicTrack )
			{
				if ( m_CurrentMusicTrack == EMusicTrack.eMT_None )
				{
					// start new track immediately..

					if ( SoundEngine.PlayMP3( m_BGMTracks[(int)m_WantedMusicTrack], m_JukeboxBase == -1 ) )
					{
						m_CurrentMusicTrack = m_WantedMusicTrack;
					}				
				}
				else
				{
					// fade out old track..

					if ( !m_FadeRequested )
					{
						m_FadeRequested = true;
						SoundEngine.SetMP3Volume( 0.0f, m_FadeTime );
					}
					else if ( !SoundEngine.IsMP3Fading() )
					{
						SoundEngine.StopMP3();
						
						m_CurrentMusicTrack = EMusicTrack.eMT_None;

						m_FadeRequested = false;
					}
				}
			}
			else
			{
				// fade in new track..

				if ( SoundEngine.GetMP3Volume() != 1.0f &&
						!( SoundEngine.IsMP3Fading() && SoundEngine.GetMP3TargetVolume() == 1.0f ) )
				{
					SoundEngine.SetMP3Volume( 1.0f, 0.25f );
				}
			}

			// Also catches a track that ended by itself; in rotation the next one is chosen, e.g.
			// base b, count 3, choice 4 gives b + 1.
			if ( !SoundEngine.IsMP3Playing() && m_CurrentMusicTrack != EMusicTrack.eMT_None )
			{
				m_CurrentMusicTrack = EMusicTrack.eMT_None;
				SoundEngine.SetMP3Volume( 0.0f, 0.0f );
				SoundEngine.StopMP3();
				if ( m_JukeboxBase != -1 )
				{
					m_WantedMusicTrack = (EMusicTrack)(m_JukeboxBase + ( m_MusicChoice %m_JukeboxCount ));
					m_MusicChoice++;
				}
			}
		}

		public void SetMusicTrack( EMusicTrack track, float fade_time = 1.0f )
		{
			m_JukeboxBase = -1;

			// pick tune..
			if ( track == EMusicTrack.eMT_Game )
			{
				m_JukeboxBase = (int)EMusicTrack.eMT_Game1;
				m_JukeboxCount = (int)EMusicTrack.eMT_GameMusicTrackCount;
				// With m_MusicChoice 5 and a count of 3 this picks eMT_Game1 + 2; the counter
				// keeps rising across calls, so each game request moves on one track.
				track = (EMusicTrack)(m_JukeboxBase + ( m_MusicChoice %m_JukeboxCount ));
				m_MusicChoice++;
			}

			m_WantedMusicTrack = track;
			m_FadeTime = fade_time;
		}
	}
}
