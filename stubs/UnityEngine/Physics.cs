// Stand-in for the Unity engine's API (UnityEngine): colliders, meshes, rigidbodies and trigger physics on boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract Bounds LocalBounds { get; }

		public Bounds bounds
		{
			get
			{
				Bounds l = LocalBounds;
				Vector3 s = transform.lossyScale;
				Quaternion r = transform.rotation;
				Vector3 e = l.extents;
				Vector3 a = r * new Vector3(e.x * s.x, 0f, 0f), b = r * new Vector3(0f, e.y * s.y, 0f), c = r * new Vector3(0f, 0f, e.z * s.z);
				Vector3 ext = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
				return new Bounds(r * Vector3.Scale(l.center, s) + transform.position, ext * 2f);
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			// Hits are tested against the world axis-aligned bounds box. Unity tests the
			// collider's real shape, such as a rotated box or a mesh.
			Bounds b = bounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (d == 0f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float t = t1; t1 = t2; t2 = t;
				}
				if (t1 > near)
				{
					near = t1;
					axis = i;
				}
				far = Math.Min(far, t2);
			}
			if (axis < 0 || near < 0f || near > far || near > maxDistance)
				return false;
			float n = ray.direction[axis] > 0f ? -1f : 1f;
			hitInfo.distance = near;
			hitInfo.point = ray.origin + ray.direction * near;
			hitInfo.normal = new Vector3(axis == 0 ? n : 0f, axis == 1 ? n : 0f, axis == 2 ? n : 0f);
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(Vector3.zero, size); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override void OnAdded()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			if (f != null)
				sharedMesh = f.sharedMesh;
		}

		internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); } }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// A new mesh has a unit box as its bounds. In Unity an empty mesh has zero-sized bounds.
		/// </summary>
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool ownMesh;

		public Mesh mesh
		{
			get
			{
				if (!ownMesh)
				{
					Mesh m = new Mesh();
					if (sharedMesh != null)
						m.bounds = sharedMesh.bounds;
					sharedMesh = m;
					ownMesh = true;
				}
				return sharedMesh;
			}
		}

		internal override void OnCloned()
		{
			ownMesh = false;
		}
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force)
		{
			// The force changes velocity at once, as if the mass were 1. Unity divides by the
			// body's mass and applies the force in the next physics step.
			velocity += force * Time.deltaTime;
		}

		public void AddTorque(Vector3 torque)
		{
			angularVelocity += torque * Time.deltaTime;
		}

		internal override void OnCloned()
		{
			velocity = angularVelocity = Vector3.zero;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

		static Physics()
		{
			EngineHost.Resetting += () =>
			{
				overlapping.Clear();
				gravity = new Vector3(0f, -9.81f, 0f);
			};
		}

		internal static void Simulate()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
			{
				if (r.constraints == RigidbodyConstraints.FreezeAll)
				{
					r.velocity = r.angularVelocity = Vector3.zero;
					continue;
				}
				if (r.useGravity)
					r.velocity += gravity * dt;
				r.transform.position += r.velocity * dt;
				float w = r.angularVelocity.magnitude;
				if (w > 0f)
					r.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, r.angularVelocity / w) * r.transform.rotation;
			}

			List<Collider> cs = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled)
					cs.Add(c);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					// Pairs are checked with no Rigidbody required, and only OnTriggerEnter is
					// sent. Unity needs a Rigidbody on one of the two, also sends OnTriggerStay
					// and OnTriggerExit, and resolves non-trigger collisions.
					if (!(a.isTrigger || b.isTrigger) || Under(a.transform, b.transform) || Under(b.transform, a.transform) || !a.bounds.Intersects(b.bounds))
						continue;
					now.Add((a, b));
					if (!overlapping.Contains((a, b)) && !overlapping.Contains((b, a)))
						enter.Add((a, b));
				}
			overlapping = now;
			foreach ((Collider a, Collider b) in enter)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Under(Transform t, Transform ancestor)
		{
			for (; t != null; t = t.parent)
				if (t == ancestor)
					return true;
			return false;
		}
	}
}
