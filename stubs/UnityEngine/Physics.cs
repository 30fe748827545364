// Stand-in for Unity's engine (UnityEngine): box colliders, raycasts by layer and trigger enters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only a BoxCollider reports bounds in this stub, so other collider shapes are skipped by
	/// raycasts and trigger checks, unlike Unity, which tests every collider shape.
	/// </summary>
	public class Collider : Behaviour
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

		internal bool live { get { return isActiveAndEnabled && gameObject.inScene; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			Vector3 position = transform.position, scale = transform.lossyScale;
			Quaternion rotation = transform.rotation;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = position + rotation * Vector3.Scale(scale, corner);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return true;
		}
	}

	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Land" };

		public static int GetMask(params string[] layers)
		{
			int mask = 0;
			foreach (string l in layers) mask |= 1 << Array.IndexOf(names, l);
			return mask;
		}
	}

	public static class Physics
	{
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }

		static readonly List<Rigidbody> bodies = new List<Rigidbody>();

		internal static void Added(Component c)
		{
			if (c is Collider) colliders.Add((Collider)c);
			if (c is Rigidbody) bodies.Add((Rigidbody)c);
		}

		internal static void Removed(Component c)
		{
			if (c is Collider) colliders.Remove((Collider)c);
			if (c is Rigidbody) bodies.Remove((Rigidbody)c);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			Vector3 d = direction.normalized;
			foreach (Collider c in colliders)
			{
				Vector3 min, max;
				if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Bounds(out min, out max)) continue;
				float near = 0f, far = maxDistance;
				// The ray is tested against the world-aligned box around the rotated collider, not
				// the oriented box that Unity tests. A ray that starts inside a box hits it at
				// distance 0, whereas Unity skips a collider that contains the ray's origin.
				if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, d.y, min.y, max.y, ref near, ref far) || !Slab(origin.z, d.z, min.z, max.z, ref near, ref far)) continue;
				if (near < best)
				{
					best = near;
					hitInfo = new RaycastHit { distance = near, collider = c };
				}
			}
			return best != float.MaxValue;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		/// <summary>Sends OnTriggerEnter to both objects when a collider on a Rigidbody's object starts to overlap another and one of them is a trigger.</summary>
		internal static void Simulate()
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			foreach (Rigidbody rb in bodies.ToArray())
			{
				if (!rb.gameObject.activeInHierarchy || !rb.gameObject.inScene) continue;
				Collider[] own = rb.GetComponentsInChildren<Collider>();
				foreach (Collider a in own)
				{
					Vector3 amin, amax, bmin, bmax;
					if (!a.live || !a.Bounds(out amin, out amax)) continue;
					foreach (Collider b in colliders)
					{
						if ((!a.isTrigger && !b.isTrigger) || Array.IndexOf(own, b) >= 0 || !b.live || !b.Bounds(out bmin, out bmax)) continue;
						if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y || amin.z >= bmax.z || bmin.z >= amax.z) continue;
						now.Add((a, b));
						if (!touching.Contains((a, b))) entered.Add((a, b));
					}
				}
			}
			touching.Clear();
			touching.UnionWith(now);
			// Only OnTriggerEnter is sent here. Unity also sends OnTriggerStay and OnTriggerExit.
			foreach ((Collider a, Collider b) in entered)
			{
				if (a == null || b == null) continue;
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (b != null && a != null) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
