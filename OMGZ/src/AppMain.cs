/*
 * Starts the game and runs it forever: Initialize sets up graphics, projection, sound, saved
 * settings and the first scene, then Main pumps system events on every pass but runs Update
 * followed by Render only when Timer.Update returns true. A background thread drives the sound
 * engine and MusicManager.Instance on its own loop, reading the same Timer.DeltaTime as the main
 * thread.
 */
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Nereid;
using Timer = Nereid.Timer;

namespace OMGZ
{
	public class AppMain
	{
		public static Fader GlobalFader;
		public static Thread m_SoundThread;
		
		public static void Main(string[] args)
		{
			Initialize();

			while ( true )
			{
				SystemEvents.CheckEvents();

				if ( Timer.Update() )
				{
					Update();
					Render();
				}
			}
		}

		public static void Initialize()
		{
			Graphics.Initialise();
			TextureManager.SetDefaultTextureType( TextureFilterMode.Nearest, TextureWrapMode.ClampToEdge );
			Matrix.Setup( 20 );
			Matrix.Ortho( 0.0f, Graphics.ScreenWidth, Graphics.ScreenHeight, 0.0f, 1000.0f, -1000.0f );
			
			GlobalFader = new Fader( 0.0f );
			
			// Create Component
			Intro.Instance.Initialise();
			SoundEngine.Initialise();
			GameSettings.Instance.LoadData();
			
			// Set Clean Component
			SceneManager.SetComponent( Intro.Instance );

			// Set Fixed tick.
			Timer.Start( 60 );
			
			// The thread is started last, after SoundEngine.Initialise, so its loop never updates
			// an engine that isn't set up; IsBackground lets the process end without this endless
			// loop holding it open.
			m_SoundThread = new Thread( SoundUpdate );
			m_SoundThread.Priority = ThreadPriority.Normal;
			m_SoundThread.IsBackground = true;
			m_SoundThread.Start();
		}

		public static void Update()
		{
			float dt = (float)Timer.DeltaTime;

			Input.Update();
			SceneManager.Update( dt );
		}

		public static void SoundUpdate()
		{
			while ( true )
			{
				float dt = (float)Timer.DeltaTime;
				SoundEngine.Update( dt );

				MusicManager.Instance.Update();

				Thread.Yield();
			}
		}
		
		public static void Render()
		{
			// The whole frame is drawn while holding the context object, so any other code that
			// locks the same object waits until Graphics.End.
			lock ( Graphics.GetContext() )
			{
				Graphics.Begin();

				SceneManager.Render();

				Graphics.End();
			}
		}
	}
}
