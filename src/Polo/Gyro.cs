/*
 * Keeps a low-pass filtered accelerometer reading and its difference from a reference captured by
 * Calibration; Start calibrates so the filter exists before Update feeds it each frame's
 * Input.acceleration.
 */
using UnityEngine;
using Vatio.Filters;

namespace Polo
{
	public class Gyro : Singleton<Gyro>
	{
		protected LowPassFilter<Vector3> lpf = null;
		
		protected Vector3 angle = Vector3.zero;
		protected Vector3 diffAngle = Vector3.zero;
		protected Vector3 refAngle = Vector3.zero;
		
		
		public Vector3 Angle
		{
			get { return angle; }
		}
		
		public Vector3 DiffAngle
		{
			get { return diffAngle; }
		}

		
		void Start ()
		{
			Calibration();
		}
		
		
		void Update ()
		{
			lpf.Append(Input.acceleration);
			
			angle = LowPassFilterAccelerometer();
			diffAngle = angle - refAngle;
		}

		
		/// <summary>
		/// Later calls take the filtered value as the new reference and restart the filter seeded
		/// with it.
		/// </summary>
		public void Calibration()
		{
			if(lpf == null)
			{
				refAngle = Input.acceleration;
			}
			else
			{
				refAngle = LowPassFilterAccelerometer();
			}
			
			lpf = new LowPassFilter<Vector3>(0.115f, refAngle);
		}
		
		
		protected Vector3 LowPassFilterAccelerometer()
		{
			return lpf.Get();
		}
	}
}
