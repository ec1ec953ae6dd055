/*
 * Declares four hooks an implementer supplies: Enter, Exit, a timed Update, and Render.
 */
namespace Nereid
{
	public interface Component
	{
		void Enter();
		void Exit();
		void Update(float fTime);
		void Render();
	};
}
