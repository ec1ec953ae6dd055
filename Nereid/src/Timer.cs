/*
 * Fixed-rate frame gate over a Stopwatch. Update adds the real time since its last call and
 * returns true once more than one target frame has built up, exposing that time, capped at 1/30 s,
 * as DeltaTime. Start must run first, since the stopwatch reads zero until then.
 */
using System.Diagnostics;

namespace Nereid
{
	public class Timer
	{
		private double		m_previousTime;
		private double 		m_elapsedTime;
		private double 		m_deltaTime;
		private const float k_iFPSCap = (1.0f/30.0f);
		private static readonly Timer _instance = new Timer();
					
		private long 		m_TargetFPS;
		private long 		m_TargetFPSMilliseconds;
		
		private Stopwatch	m_stopWatch;
		
		private Timer()
		{
			m_previousTime = 0;
			m_elapsedTime = 0;
			m_deltaTime = 0;
						
			m_TargetFPS = 60;
			m_TargetFPSMilliseconds = 1000 / m_TargetFPS;
			
			m_stopWatch = new Stopwatch();
		}
		
		public static bool Update()
		{
			double t_currentTime = _instance.m_stopWatch.Elapsed.TotalSeconds;
			_instance.m_elapsedTime += t_currentTime - _instance.m_previousTime;			
			_instance.m_previousTime = t_currentTime;
			
			// At 60 fps the threshold is about 0.0167 s; if 0.05 s built up, DeltaTime takes 0.05
			// and is then capped to 0.0333, so one long stall cannot produce a huge step.
			if (_instance.m_elapsedTime > (1.0f / _instance.m_TargetFPS)) {
			
				_instance.m_deltaTime = _instance.m_elapsedTime;
				_instance.m_elapsedTime = 0;
				
				// Now clamp the framerate according to performance and stability
				if (_instance.m_deltaTime > k_iFPSCap) {
					_instance.m_deltaTime = k_iFPSCap;
				}
				
							
				return true;
			}
			
			return false;
		}			
		
				

		public static double DeltaTime
		{
			get { return _instance.m_deltaTime; }
		}
		 
		public static double RunningTime
		{
			get { return _instance.m_stopWatch.Elapsed.TotalSeconds; }
		}
		public static long TargetFPS
		{
			get { return _instance.m_TargetFPS; }
			set {
				_instance.m_TargetFPS = value;
				// Integer division: 60 gives 16, and a value of 0 throws DivideByZeroException.
				_instance.m_TargetFPSMilliseconds = 1000 / _instance.m_TargetFPS;
			}
		}
		
		public static void Start(long fps) {
			TargetFPS = fps;

			_instance.m_previousTime = 0;		
			_instance.m_stopWatch.Start();
		}
		public static void Stop() {
			_instance.m_stopWatch.Stop();
		}		
	}
}
