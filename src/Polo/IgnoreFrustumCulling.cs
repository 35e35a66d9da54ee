/*
 * At start, resets the attached mesh's bounds to a cube of side meshBoundsSize around
 * adjustCenter, so bounds-based culling rarely hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Polo
{
	public class IgnoreFrustumCulling : PoloBehaviour
	{
		public Vector3 adjustCenter = Vector3.zero;
		public float meshBoundsSize = 500.0f;
		
		
		void Start ()
		{
			// Force Off Frustum Culling.
			Mesh baseMesh = this.GetComponent<MeshFilter>().mesh;
			baseMesh.bounds = new Bounds(adjustCenter, Vector3.one * meshBoundsSize);
		}
	}
}
