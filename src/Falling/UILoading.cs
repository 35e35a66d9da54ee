/*
 * Shows a loading indicator while at least one caller holds it. Each ShowLoading adds its caller
 * to a list, and each HideLoading removes one entry, hiding the images when the list is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Polo;
using UnityEngine.UI;

namespace Falling
{
	public class UILoading : PoloBehaviour
	{
		public Image imgBg;
		public Image imgIcon;
		
		private List<object> curLoadingObject = new List<object>();
		
		public void ShowLoading(object caller)
		{
			if(caller != null)
			{
				// Duplicates are kept, so a caller that shows twice must also hide twice.
				curLoadingObject.Add(caller);
				imgBg.enabled = true;
				imgIcon.enabled = true;
			}
		}
		
		public void HideLoading(object caller)
		{
			if(caller != null)
			{
				curLoadingObject.Remove(caller);
				if(curLoadingObject.Count < 1)
				{
					imgBg.enabled = false;
					imgIcon.enabled = false;
				}
			}
		}
		
		public void Clear()
		{
			// Only empties the list; the images stay as they are until the next HideLoading.
			curLoadingObject.Clear();
		}
		
		public bool IsLoading()
		{
			if(curLoadingObject.Count > 0)
			{
				return true;
			}
			return false;
		}
		
		// Update is called once per frame
		void Update()
		{
			if(IsLoading())
			{
				// Repeat wraps time into the range 0 to 1, so the icon fills once per second: at
				// 3.25 s the fill is 0.25.
				imgIcon.fillAmount = Mathf.Repeat(Time.time, 1.0f);
			}
		}
	}
}
