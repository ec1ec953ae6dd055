/*
 * Public field holder of two ints and six floats with no behaviour of its own; callers read and
 * write the fields directly.
 */
using Sce.PlayStation.Core;

namespace Nereid
{
	public class CharacterInfo
	{
		public int 		gxi;
		public int 		gyi; 
		public float	gx;
		public float	gy;
		public float	gwidth;
		public float	gheight;
		
		public float	gtw;
		public float	gth;	
		public CharacterInfo ()
		{
		}
	};
}
