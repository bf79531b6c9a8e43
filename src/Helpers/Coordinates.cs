/*
 * Makes a board coordinate by rounding x and y, dropping z.
 */
using UnityEngine;

namespace Helpers {
	public static class Coordinates {	
		
		public static Vector2 PosToBoardCoord(Vector3 position) {			
			// Math.Round sends halves to even: 2.5 gives 2.
			double xpos = System.Math.Round(position.x);
			double ypos = System.Math.Round(position.y);
			
			return new Vector2((float)xpos, (float)ypos);
		}
	}
}
