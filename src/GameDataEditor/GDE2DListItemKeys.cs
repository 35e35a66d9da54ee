/*
 * Provides two public static string fields holding fixed key strings.
 */
namespace GameDataEditor
{
using UnityEngine;

	public class GDE2DListItemKeys
	{
		public GDE2DListItemKeys()
		{
		}

		public static string TwoDList_DevItem = "DevItem";
		public static string TwoDListCustom_custom = "custom";
	
	}
}
