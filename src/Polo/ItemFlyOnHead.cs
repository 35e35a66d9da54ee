/*
 * Plays a short rise, spin and fade effect. The renderer stays hidden until ShowItemFly records
 * the current pose; each Update then moves the object upDistance upward in local space over
 * playTime, spins it and fades the material's _Color alpha from 1 to 0, hiding it again once time
 * is up.
 */
using UnityEngine;

namespace Polo
{
	public class ItemFlyOnHead : PoloBehaviour 
	{
		public float rotationSpeed = 1.2f;
		public float fadeOutSpeed = 1.0f;
		public float upDistance = 25;
		public float playTime = 0.8f;
		public bool destroyThisObject = true;
		
		private bool isShow = false;
		private float curTime;
		
		
		private Vector3 startAngle;
	    private Vector3 startPos;
		private Vector3 endPos;


		void Start()
		{
			this.isShow = false;
			this.GetComponent<Renderer>().enabled = false;
		}
		
		
		public void ShowItemFly()
		{
			this.GetComponent<Renderer>().enabled = true;
	
			isShow = true;
			curTime = 0;
			startAngle = transform.eulerAngles;
			startPos = transform.localPosition;
			endPos = new Vector3(startPos.x, startPos.y + upDistance, startPos.z);
		}
		
		
		public void HideItemFly()
		{
			isShow = false;
			this.GetComponent<Renderer>().enabled = false;
		}
		
		
		void Update()
		{
			if(isShow == false)
				return;
			
			transform.localPosition = Vector3.Lerp(startPos, endPos, curTime / playTime);
			
			// rotationSpeed is in turns per second; 1.2 gives 432 degrees per second.
			startAngle.y += (Time.deltaTime * rotationSpeed * 360);
			transform.eulerAngles = startAngle;
			
			Color color = this.GetComponent<Renderer>().material.GetColor("_Color");
			color.a = Mathf.Lerp(1, 0, curTime / playTime);
			this.GetComponent<Renderer>().material.SetColor("_Color", color);
			
			if(curTime >= playTime)
			{
				HideItemFly();
			}
			
			curTime += Time.deltaTime;
		}
	}
}
