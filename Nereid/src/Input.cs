/*
 * Keeps a snapshot of the first gamepad's state, refreshed by Update, and answers button and
 * analogue-stick queries from that snapshot. Update should therefore run once per frame before any
 * query.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;

namespace Nereid
{	
	public class Input
	{
		private static readonly Input _instance = new Input();
		private Input ()
		{
		}
		
		public static void Update() {
			_instance.m_gamePadData = GamePad.GetData(0);
		}
		
		/// <summary>
		/// Each test masks the snapshot with the given flags, so several buttons ORed together
		/// return true if any one of them matches. ButtonsDown holds buttons newly pressed,
		/// ButtonsUp newly released ones, and Buttons those currently held.
		/// </summary>
		public static bool IsKeyDown(GamePadButtons button) {
			return ((_instance.m_gamePadData.ButtonsDown & button) != 0);	
		}
		public static bool IsKeyUp(GamePadButtons button) {
			return ((_instance.m_gamePadData.ButtonsUp & button) != 0);
		}
		public static bool IsKeyPressed(GamePadButtons button) {
			return ((_instance.m_gamePadData.Buttons & button) != 0);
		}
		
		public static float LeftAnalogueX() {
			return _instance.m_gamePadData.AnalogLeftX;
		}
		
		public static float LeftAnalogueY() {
			return _instance.m_gamePadData.AnalogLeftY;
		}
		
		public static float RightAnalogueX() {
			return _instance.m_gamePadData.AnalogRightX;
		}
		
		public static float RightAnalogueY() {
			return _instance.m_gamePadData.AnalogRightY;
		}
		
		public static Vector3 Acceleration() {
			return _instance.m_motionData.Acceleration;
		}
		
		public static Vector3 AngularVelocity() {
			return _instance.m_motionData.AngularVelocity;
		}
		public static TouchData TouchAtIndex(int iIndex) {
			return _instance.m_touchData[iIndex];
		}
		
		public static Vector2 TouchLocation(int iIndex) {
			return new Vector2(_instance.m_touchData[iIndex].X,
							   _instance.m_touchData[iIndex].Y);
		}
		public static List<TouchData> Touches() {
			return _instance.m_touchData;	
		}
		
		private GamePadData m_gamePadData;
		private MotionData m_motionData;
		private List<TouchData> m_touchData;
		
	
	}
}
