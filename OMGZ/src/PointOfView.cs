using Sce.PlayStation.Core;

namespace OMGZ
{
	/// <summary>
	/// The camera's point of view. The game's view never moves: the camera stays at the origin.
	/// </summary>
	public class PointOfView
	{
		private static readonly PointOfView _instance = new PointOfView();

		public static PointOfView Instance { get { return _instance; } }

		/// <summary>
		/// Never assigned, so the camera position is always zero.
		/// </summary>
		private Vector2 m_v2CameraPosition = Vector2.Zero;

		public Vector2 GetCurrentCameraPosition()
		{
			return m_v2CameraPosition;
		}
	}
}
