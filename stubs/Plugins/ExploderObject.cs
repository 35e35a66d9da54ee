// Stand-in for the Exploder plug-in: hides the objects tagged "Exploder" within its radius; no fragments.
using UnityEngine;

namespace Exploder
{
	public class ExploderObject : MonoBehaviour
	{
		public float radius = 10;

		public void Explode()
		{
			foreach (Transform t in FindObjectsOfType<Transform>())
			{
				if (t.tag == "Exploder" && Vector3.Distance(t.position, transform.position) <= radius)
					t.gameObject.SetActive(false);
			}
		}
	}
}
