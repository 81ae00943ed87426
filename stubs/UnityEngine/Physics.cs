// Stand-in for the Unity engine's physics (UnityEngine namespace): axis-aligned box colliders,
// ray casts, and trigger and collision enter messages. No forces or motion are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual void GetBounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	/// <summary>A box centred on its transform, size scaled by the transform; rotation is ignored.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
			min = transform.position - half;
			max = transform.position + half;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
	}

	public class FixedJoint : Component { }

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static List<Collider> Colliders()
		{
			return Engine.Live().SelectMany(g => g.m_components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		public static bool Raycast(Ray ray, float distance)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance);
		}

		/// <summary>The nearest collider that the ray enters within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				c.GetBounds(out min, out max);
				// Since near starts at 0, a ray whose origin lies inside a box hits it at distance
				// 0 here, whereas Unity's Raycast does not detect a collider that contains the
				// ray's origin.
				float near = 0, far = distance;
				if (Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
					&& Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
					&& Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)
					&& near < hit.distance)
					hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
			}
			return hit.collider != null;
		}

		static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(dir) < 1e-7f)
				return origin >= min && origin <= max;
			float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		/// <summary>Sends the enter messages for the pairs of colliders that began to overlap.</summary>
		internal static void Step(HashSet<Tuple<Collider, Collider>> touching)
		{
			List<Collider> colliders = Colliders();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Vector3 aMin, aMax, bMin, bMax;
					a.GetBounds(out aMin, out aMax);
					b.GetBounds(out bMin, out bMax);
					if (a.gameObject == b.gameObject || aMin.x > bMax.x || bMin.x > aMax.x || aMin.y > bMax.y || bMin.y > aMax.y || aMin.z > bMax.z || bMin.z > aMax.z)
						continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					// Triggers fire here even when neither object has a Rigidbody, which Unity
					// requires on one side; only Enter messages are sent, with no Stay or Exit.
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else if (a.rigidbody != null || b.rigidbody != null)
					{
						// Any Rigidbody, kinematic too, is enough for OnCollisionEnter here; Unity
						// needs a non-kinematic one.
						Vector3 point = new Vector3(Math.Max(aMin.x, bMin.x) + Math.Min(aMax.x, bMax.x), Math.Max(aMin.y, bMin.y) + Math.Min(aMax.y, bMax.y), Math.Max(aMin.z, bMin.z) + Math.Min(aMax.z, bMax.z)) / 2;
						a.gameObject.SendMessage("OnCollisionEnter", Hit(point, a, b));
						b.gameObject.SendMessage("OnCollisionEnter", Hit(point, b, a));
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static Collision Hit(Vector3 point, Collider self, Collider other)
		{
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } } };
		}
	}
}
