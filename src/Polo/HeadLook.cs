/*
 * Bends chains of bones so that a head turns toward a target point, within horizontal and vertical
 * limits. Start builds, for each BendingSegment, reference look and up directions, two helper
 * children on the last bone and the chain's starting rotations. Each LateUpdate reads the current
 * look and up from those helpers, works out signed horizontal and vertical angles to the target in
 * the parent space of the segment's first bone, clamps and smooths them, and spreads the resulting
 * turn over the bones from the last one up to the first. Response ramps up from 0 after start or
 * after a change of GlobalResponsiveness.
 */
using UnityEngine;

namespace Polo
{
	/// <summary>
	/// Serializable so Unity can store and edit instances inside component fields.
	/// </summary>
	[System.Serializable]
	public class NonAffectedJoints
	{
		public Transform joint;
		public float effect;
	}

	public class HeadLook : PoloBehaviour
	{
		public Transform rootNode;		// 기준점 (문어일 경우 tail01 에서 두번재 꼬리 본의 Transform)
		public Transform spineNode;		// 문어 관련 몸통 본(tentacleChain 과 무관) Transform
		public BendingSegment[] segments;		// 이동에 따른 본 조절 (문어일 경우 입막기 타입, 아이들, Hit, 로비, 스킬 사용 조절)
		public Transform headNub;		// headNub Transform
		public Vector3 target;			// Look 방향에서 Look 할 벡터값(Target Object가 없을 경우)
		public Transform targetObj;		// Target Object Transform
		// if target is not set, head look a point facing your head
		public Vector3 headLookVector = Vector3.forward;
		public Vector3 headUpVector = Vector3.up;
		protected bool isShow = false;
		public float globalResponsiveness = 0;
		/// <summary>
		/// Ramp factor between 0 and 1 that LateUpdate eases toward 1; it scales every segment's
		/// response rate.
		/// </summary>
		private float applyGlobalResponsiveness = 0;
		/// <summary>
		/// Smoothed head position shared by all segments; ReSetupSegment seeds it, and LateUpdate
		/// halves its gap to each segment's last bone on every pass.
		/// </summary>
		private Vector3 vHeadPosAverage;
		private Quaternion headOrigionRotation;

		#region Properties
		public float GlobalResponsiveness
		{
			get { return this.globalResponsiveness; }
			set
			{
                // A new value restarts the ramp at 0, which makes every adjustedForRespons 0 until
                // LateUpdate raises it again; setting the same value keeps the ramp where it is.
                if (globalResponsiveness != value)
                    applyGlobalResponsiveness = 0;
				globalResponsiveness = value;

				foreach (BendingSegment currentBendSegment in segments)
				{
					// E.g. responsiveness 4 with a ramp of 0.5 gives (4 + 0.5) * 0.5 = 2.25; at
					// ramp 1 it reaches 5.
					currentBendSegment.adjustedForRespons = (currentBendSegment.responsiveness + applyGlobalResponsiveness) * applyGlobalResponsiveness;
				}
			}
		}


		public bool IsShow
		{
			get { return isShow; }
			set { isShow = value; }
		}
		#endregion

		
		void Start ()
		{
			// With no root node set, the reference directions come from the top of this hierarchy.
			if(rootNode == null) rootNode = this.transform.root;
			isShow = true;

			GlobalResponsiveness = 0;

			SetupSegment();
		}


		public void SetupSegment()
		{
			ReSetupSegment();
		}


		protected void ReSetupSegment()
		{
			for(int i = 0; i < segments.Length; i++)
			{
				BendingSegment currentBendSegment = segments[i];

				// Directions are stored in the space of the first bone's parent, so they stay
				// valid as the whole body moves.
				Quaternion rootQuat = currentBendSegment.firstTransform.parent.rotation;
				Quaternion invRootQuat = Quaternion.Inverse(rootQuat);

				vHeadPosAverage = currentBendSegment.firstTransform.position;
				
				currentBendSegment.referenceDefaultLookDir = currentBendSegment.referenceLookDir = invRootQuat * rootNode.rotation * headLookVector.normalized;
				currentBendSegment.referenceDefaultUpDir = currentBendSegment.referenceUpDir = invRootQuat * rootNode.rotation * headUpVector.normalized;
				// a reference up and reference look direction

				GameObject transformUP = new GameObject("headLookRef_UP");
				// The helpers are children of the last bone, one unit along world up and world
				// forward, so they turn with it and LateUpdate reads its current look and up from
				// their positions.
				transformUP.transform.parent = currentBendSegment.lastTransform;
				transformUP.transform.position = currentBendSegment.lastTransform.position + Vector3.up;
				currentBendSegment.transformUP = transformUP.transform;

				GameObject transformLook = new GameObject("headLookRef_LOOK");
				transformLook.transform.parent = currentBendSegment.lastTransform;
				transformLook.transform.position = currentBendSegment.lastTransform.position + Vector3.forward;
				currentBendSegment.transformLook = transformLook.transform;
					
				currentBendSegment.angleH = 0;
				currentBendSegment.angleV = 0;

				currentBendSegment.dirUp = currentBendSegment.referenceUpDir;

				currentBendSegment.firstOriginRotation = currentBendSegment.firstTransform.localRotation;
				
				// Counts the bones from lastTransform up to firstTransform inclusive, also
				// stopping at the hierarchy root; e.g. a head parented directly to firstTransform
				// gives 2.
				currentBendSegment.chainLength = 1;
				Transform currentNode = currentBendSegment.lastTransform;
				while(currentNode != currentBendSegment.firstTransform && currentNode != currentNode.root)
				{
					currentBendSegment.chainLength++;
					currentNode = currentNode.parent;
				}

				currentBendSegment.origRotations = new Quaternion[currentBendSegment.chainLength];
				currentBendSegment.effectBeginRot = new Quaternion[currentBendSegment.chainLength];
				currentBendSegment.lastRot = new Quaternion[currentBendSegment.chainLength];
				currentNode = currentBendSegment.lastTransform;
				// Filled from the end, so index 0 holds firstTransform's rotation and the last
				// index holds lastTransform's.
				for(int j = currentBendSegment.chainLength-1; j >= 0; j--)
				{
					currentBendSegment.origRotations[j] = currentNode.localRotation;
					currentBendSegment.effectBeginRot[j] = currentNode.localRotation;
					currentBendSegment.lastRot[j] = currentNode.localRotation;
					currentNode = currentNode.parent;
				}
			}
		}


		public void SetMaxBlendingAngle(float h, float v)
		{
			// Only the first segment's limits change.
			segments[0].maxBendingAngleH = h;
			segments[0].maxBendingAngleV = v;
		}


		void LateUpdate ()
		{
			// At 50 frames per second the ramp closes 2% of its gap to 1 each frame, reaching
			// about 0.64 after one second.
			applyGlobalResponsiveness = Mathf.Lerp(applyGlobalResponsiveness, 1, Time.deltaTime);
			foreach (BendingSegment currentBendSegment in segments)
			{
				currentBendSegment.adjustedForRespons = (currentBendSegment.responsiveness + applyGlobalResponsiveness) * applyGlobalResponsiveness;
			}

			// Nothing bends while time is paused; this check follows the ramp update, which
			// deltaTime 0 leaves unchanged.
			if (Time.deltaTime == 0) 
				return;
			
			foreach (BendingSegment currentBendSegment in segments)
			{
				// look direction and lift up direction
				Quaternion rootQuat = currentBendSegment.firstTransform.parent.rotation;
				Quaternion invRootQuat = Quaternion.Inverse(rootQuat);
				// Current look and up of the last bone, read from the helper children, in the
				// first bone's parent space.
				currentBendSegment.referenceLookDir = invRootQuat * (currentBendSegment.transformLook.position - currentBendSegment.lastTransform.transform.position).normalized;
				currentBendSegment.referenceUpDir = invRootQuat * (currentBendSegment.transformUP.position - currentBendSegment.lastTransform.transform.position).normalized;
				
				// target angle
				float tarAngleH = 0;
				float tarAngleV = 0;
				// Targets stay 0 while IsShow is false, so the angles ease back to rest.
				if(isShow)
				{
					if (targetObj != null) 
					{
						// A target object overrides target every frame and leaves its position
						// stored there.
						target = targetObj.position;
					}
					Vector3 setLookTarget = target;

					float maxH = currentBendSegment.maxBendingAngleH;
					float maxV = currentBendSegment.maxBendingAngleV;

					vHeadPosAverage = (vHeadPosAverage + currentBendSegment.lastTransform.position) * 0.5f;
					Vector3 nDir = (setLookTarget - vHeadPosAverage).normalized;
					
					setLookTarget = vHeadPosAverage + nDir * 100;
					
					Vector3 remappedLookTarget = invRootQuat * nDir;
					
					// Signed yaw to the target about the current up; tarAngleV is then the pitch
					// between the target direction and its projection onto the plane across that
					// up.
					tarAngleH = AngleAroundAxis(currentBendSegment.referenceLookDir, remappedLookTarget, currentBendSegment.referenceUpDir);
					
					Vector3 tangentVector = Vector3.Cross(currentBendSegment.referenceUpDir, remappedLookTarget);
					Vector3 realTargetDirVerticalize = remappedLookTarget - Vector3.Project(remappedLookTarget, currentBendSegment.referenceUpDir);
					tarAngleV = AngleAroundAxis(realTargetDirVerticalize, remappedLookTarget, tangentVector);

					// Calc Max Angle Diff
					float angleH = Mathf.Max(0, Mathf.Abs(tarAngleH) - currentBendSegment.thresholdAngleDifference) * Mathf.Sign(tarAngleH);
					float angleV = Mathf.Max(0, Mathf.Abs(tarAngleV) - currentBendSegment.thresholdAngleDifference) * Mathf.Sign(tarAngleV);

					// The bent angle is the dead-zoned angle times the multiplier's size, but
					// never less than the amount by which the angle exceeds maxAngleDifference;
					// e.g. 50 with threshold 10, multiplier 0.5 and maxAngleDifference 40 gives
					// max(40 * 0.5, 50 - 40) = 20. A negative multiplier flips the direction.
					tarAngleH = (Mathf.Max(Mathf.Abs(angleH) * Mathf.Abs(currentBendSegment.bendingMultiplier), Mathf.Abs(tarAngleH) - currentBendSegment.maxAngleDifference) * Mathf.Sign(tarAngleH)) * Mathf.Sign(currentBendSegment.bendingMultiplier);
					tarAngleV = (Mathf.Max(Mathf.Abs(angleV) * Mathf.Abs(currentBendSegment.bendingMultiplier), Mathf.Abs(tarAngleV) - currentBendSegment.maxAngleDifference) * Mathf.Sign(tarAngleV)) * Mathf.Sign(currentBendSegment.bendingMultiplier);
					// Calc Max Angle Diff

					float _tarAngleH = tarAngleH;
					
					// Test with clamping without projections.
					tarAngleH = Mathf.Clamp(tarAngleH, -maxH, maxH);
                    tarAngleV = Mathf.Clamp(tarAngleV, -maxV, maxV);


					// Test with Projection
					float offAngleH = 0;
					float offAngleV = 0;
					// The head nub's direction from the averaged head position shows how far the
					// current pose already turns the head, measured against the default reference
					// directions from setup.
					Vector3 defaultLookTarget = (headNub.transform.position - vHeadPosAverage).normalized;
					Vector3 realDefaultLookTargetDir = (invRootQuat * defaultLookTarget);
					offAngleH = AngleAroundAxis(currentBendSegment.referenceDefaultLookDir, realDefaultLookTargetDir, currentBendSegment.referenceDefaultUpDir);
					
					Vector3 tangentDefaultVector = Vector3.Cross(currentBendSegment.referenceDefaultUpDir, realDefaultLookTargetDir);
					Vector3 defaultTargetDirVerticalize = realDefaultLookTargetDir - Vector3.Project(realDefaultLookTargetDir, currentBendSegment.referenceDefaultUpDir);
					offAngleV = AngleAroundAxis(defaultTargetDirVerticalize, realDefaultLookTargetDir, tangentDefaultVector);

					// The horizontal limit shrinks by that offset, e.g. maxBendingAngleH 60 with
					// an offset of 15 allows 45; a negative vertical offset widens the lower
					// limit, which bounds negative angles, and a positive one narrows the upper
					// limit.
					float tMaxAngleH = currentBendSegment.maxBendingAngleH - Mathf.Abs(offAngleH);
					float tMaxAngleV = currentBendSegment.maxBendingAngleV;
                    float tMaxAngleV_UP = currentBendSegment.maxBendingAngleV_UP;
					if (offAngleV < 0)
						tMaxAngleV -= offAngleV;
                    else
                        tMaxAngleV_UP -= offAngleV;

					// Limits never drop below 0, so a large offset pins the angle at 0 instead of
					// flipping it.
					if (tMaxAngleH < 0)		tMaxAngleH = 0;
					if (tMaxAngleV < 0)		tMaxAngleV = 0;
                    if (tMaxAngleV_UP < 0)	tMaxAngleV_UP = 0;
					tarAngleH = Mathf.Clamp(tarAngleH, -tMaxAngleH, tMaxAngleH);
					tarAngleV = Mathf.Clamp(tarAngleV, -tMaxAngleV, tMaxAngleV_UP);

					// Keeps the combined turn within the horizontal limit; e.g. (40, 30) has
					// length 50, so with a limit of 45 it scales to (36, 27).
					float angleBlendH_V = new Vector2(tarAngleH, tarAngleV).magnitude;
					if(angleBlendH_V >= tMaxAngleH)
					{
						Vector2 adjustVector = new Vector2(tarAngleH, tarAngleV).normalized * tMaxAngleH;
						tarAngleH = adjustVector.x;
						tarAngleV = adjustVector.y;
					}


					// With nothing to turn and the segment already at rest, the bones are left
					// untouched this frame.
					if((tarAngleH == 0 && tarAngleV == 0) && 
					   (Mathf.Abs(currentBendSegment.angleH) < 0.001f && 
					    Mathf.Abs(currentBendSegment.angleV) < 0.001f))
					{
						continue;
					}

					// When the raw horizontal angle is beyond 160 and its sign differs from the
					// current one, the current angle is kept; at rest there is no current sign.
					if(currentBendSegment.angleH != 0 && Mathf.Abs(currentBendSegment.angleH) / currentBendSegment.angleH != Mathf.Abs(tarAngleH) / tarAngleH && Mathf.Abs(_tarAngleH) > 160)
						tarAngleH = currentBendSegment.angleH;

					// A segment that settled last frame snaps straight to a target less than 5
					// degrees away instead of easing, so small target moves do not bring back the
					// lag.
					if(currentBendSegment.locking && Mathf.Abs(currentBendSegment.angleH - tarAngleH) < 5
					   && Mathf.Abs(currentBendSegment.angleV - tarAngleV) < 5)
					{
						currentBendSegment.angleH = tarAngleH;
						currentBendSegment.angleV = tarAngleV;
					}
				}
				
				// Each frame closes a fraction deltaTime * adjustedForRespons of the gap to the
				// target.
				currentBendSegment.angleH = Mathf.Lerp (currentBendSegment.angleH, tarAngleH, Time.deltaTime * currentBendSegment.adjustedForRespons);
				currentBendSegment.angleV = Mathf.Lerp (currentBendSegment.angleV, tarAngleV, Time.deltaTime * currentBendSegment.adjustedForRespons);

				// Being within 0.01 degrees on both axes marks the segment locked for the next
				// frame.
				if(Mathf.Abs(currentBendSegment.angleH - tarAngleH) < 0.01f &&
				   Mathf.Abs(currentBendSegment.angleV - tarAngleV) < 0.01f)
					currentBendSegment.locking = true;
				else
					currentBendSegment.locking = false;

				// modify look and lift up direction using spherical interpolation
				Vector3 axisH = Vector3.Cross(currentBendSegment.referenceUpDir, currentBendSegment.referenceLookDir);

				// Pitches the current look direction about the horizontal axis first, then yaws it
				// about the up axis.
				Vector3 rotatedLookDir = Quaternion.AngleAxis(currentBendSegment.angleH, currentBendSegment.referenceUpDir) * 
					Quaternion.AngleAxis(currentBendSegment.angleV, axisH) * currentBendSegment.referenceLookDir;
				
				Vector3 rotatedUpDirOrth = currentBendSegment.referenceUpDir;
				Vector3.OrthoNormalize(ref rotatedLookDir, ref rotatedUpDirOrth);

				Vector3 tarLookDir = rotatedLookDir;
				// dirUp starts from the current up every frame and moves only deltaTime * 5 of the
				// way toward the re-orthogonalised up, which damps roll.
				currentBendSegment.dirUp = Vector3.Slerp(currentBendSegment.referenceUpDir, rotatedUpDirOrth, Time.deltaTime * 5);
				Vector3.OrthoNormalize(ref tarLookDir, ref currentBendSegment.dirUp);
				// rotationWorld is the world-space turn from the bone's current look frame to the
				// target frame.
				Quaternion rotationWorld = rootQuat * Quaternion.LookRotation(tarLookDir, currentBendSegment.dirUp) * 
					Quaternion.Inverse(rootQuat * Quaternion.LookRotation(currentBendSegment.referenceLookDir, currentBendSegment.referenceUpDir));
				// Each bone gets a 1/chainLength share; the loop turns a child before its parent,
				// and the parent's turn carries the child along, so the last bone ends up turned
				// by about the whole rotation, e.g. two halves for a chain of 2.
				Quaternion effectRotation = Quaternion.Slerp(Quaternion.identity, rotationWorld, 1.0f / currentBendSegment.chainLength);
				
				Transform currentNode = currentBendSegment.lastTransform;
				for(int c = 0; c < currentBendSegment.chainLength; c++)
				{
					currentNode.rotation = effectRotation * currentNode.rotation;
					currentNode = currentNode.parent;
				}
			}
		}


		/// <summary>
		/// Signed angle from dirA to dirB about axis, after removing each vector's part along it,
		/// in [-180, 180]; e.g. forward to right about up gives +90, right to forward gives -90.
		/// </summary>
		public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
		{
			dirA = dirA - Vector3.Project(dirA, axis);
			dirB = dirB - Vector3.Project(dirB, axis);
			float angle = Vector3.Angle(dirA, dirB);
			return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
		}
	}
}
