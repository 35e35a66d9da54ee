/*
 * Shows or hides a given effect object by switching it active.
 */
using UnityEngine;

namespace Polo
{
	public class Effect : Singleton<Effect>
	{
		public void ShowEffect(GameObject go)
		{
			go.SetActive(true);
		}

		public void HideEffect(GameObject go)
		{
			go.SetActive(false);
		}
	}
}
