// Stand-in for the water surface simulation of the Water2DTool asset. Nothing is simulated here; it
// keeps the spring settings that CWater sets.
using UnityEngine;

namespace Water2DTool
{
	public class Water2D_Simulation : MonoBehaviour
	{
		public float damping = 0.1f;
		public float springConstant = 0.02f;
	}
}
