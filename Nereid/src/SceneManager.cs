/*
 * Runs one active Component at a time: SetComponent swaps it, while Update and Render forward to
 * it and do nothing until one is set.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public class SceneManager
	{
		private static readonly SceneManager _instance = new SceneManager();
		
		private Component m_currentComponent;
		private SceneManager()
		{
			m_currentComponent = null;
		}
		
		/// <summary>
		/// The old component exits before the new one enters, with a forced garbage collection in
		/// between; passing null throws when Enter is called.
		/// </summary>
		public static void SetComponent(Component cmp)
		{
			if (_instance.m_currentComponent != null) {
				_instance.m_currentComponent.Exit();
			}
			
			System.GC.Collect();

			_instance.m_currentComponent = cmp;
			_instance.m_currentComponent.Enter();

		}

		public static void Update(float fTime)
		{
			if (_instance.m_currentComponent != null) {
				_instance.m_currentComponent.Update(fTime);
			}
		}
		
		public static void Render()
		{
			if (_instance.m_currentComponent != null) {
				_instance.m_currentComponent.Render();
			}
		}
	}
}
