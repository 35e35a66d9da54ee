using UnityEngine;

namespace Polo
{
	/// <summary>
	/// One bone chain bent by HeadLook, from firstTransform down to lastTransform. The first
	/// fields are its settings; the rest is HeadLook's working state.
	/// </summary>
	[System.Serializable]
	public class BendingSegment
	{
		public Transform firstTransform;
		public Transform lastTransform;
		public float thresholdAngleDifference;
		public float bendingMultiplier;
		public float maxAngleDifference;
		public float maxBendingAngleH;
		public float maxBendingAngleV;
		public float maxBendingAngleV_UP;
		public float responsiveness;
		public float adjustedForRespons;
		public float angleH;
		public float angleV;
		public bool locking;
		public int chainLength;
		public Vector3 dirUp;
		public Vector3 referenceLookDir;
		public Vector3 referenceUpDir;
		public Vector3 referenceDefaultLookDir;
		public Vector3 referenceDefaultUpDir;
		public Transform transformUP;
		public Transform transformLook;
		public Quaternion firstOriginRotation;
		public Quaternion[] origRotations;
		public Quaternion[] effectBeginRot;
		public Quaternion[] lastRot;
	}
}
