// Stand-in for Unity's 2D physics (UnityEngine): plain, no more than the game calls. Bodies move by velocity each
// fixed step with linear drag and come to rest; circle and box colliders that touch call OnCollisionEnter2D on both
// objects and bounce; triggers call OnTriggerEnter2D/OnTriggerExit2D; queries answer from the live colliders.
// Colliders on the UI layer (5) take part in queries only, as a layer collision matrix would have it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Simulate first integrates each active body, then tests every pair of live non-UI colliders.
	/// It pushes overlapping dynamic bodies apart and queues their messages, which run only after
	/// the contact and trigger sets have been replaced, so handlers see the new state. Unlike
	/// Unity, it never sends OnCollisionStay2D, OnCollisionExit2D or OnTriggerStay2D, and any
	/// collider that is neither a circle nor a box overlaps nothing.
	/// </summary>
	public enum ForceMode2D { Force, Impulse }

	public enum CollisionDetectionMode2D { Continuous }

	public enum PhysicMaterialCombine { }

	public sealed class Rigidbody2D : Component
	{
		const float cSleepSpeed = 2f;
		const float cSleepTime = 0.5f;

		[SerializeField] private float mMass = 1f;
		[SerializeField] private float mDrag;
		[SerializeField] private bool mIsKinematic;
		private Vector2 mVelocity;
		private Vector2 mForce;
		private bool mSleeping;
		private float mSlowTime;

		public float mass { get { return mMass; } set { mMass = value; } }
		public float drag { get { return mDrag; } set { mDrag = value; } }
		// 키네마틱 몸체는 시뮬레이션이 움직이지 않는다
		public bool isKinematic { get { return mIsKinematic; } set { mIsKinematic = value; if (value) mVelocity = Vector2.zero; } }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public Vector2 velocity { get { return mVelocity; } set { mVelocity = value; WakeUp(); } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Force) mForce += force;
			else mVelocity += force / mMass;
			WakeUp();
		}

		public void Sleep() { mSleeping = true; mVelocity = Vector2.zero; mForce = Vector2.zero; }
		public void WakeUp() { mSleeping = false; mSlowTime = 0f; }
		public bool IsSleeping() => mSleeping;

		internal bool Dynamic => !mIsKinematic;
		internal float InverseMass => Dynamic && mMass > 0f ? 1f / mMass : 0f;

		/// <summary>
		/// No gravity is applied here, unlike Unity, where a dynamic Rigidbody2D falls under
		/// Physics2D.gravity with a gravityScale of 1 by default. The sleep rule, speed under 2 for
		/// 0.5 seconds, belongs to this stub alone.
		/// </summary>
		internal void Integrate(float dt)
		{
			mForce = Dynamic ? mForce : Vector2.zero;
			if (mSleeping || !Dynamic) return;
			mVelocity += mForce / mMass * dt;
			mVelocity *= 1f / (1f + mDrag * dt);
			mForce = Vector2.zero;
			position += mVelocity * dt;
			if (mVelocity.magnitude < cSleepSpeed)
			{
				mSlowTime += dt;
				if (mSlowTime >= cSleepTime) Sleep();
			}
			else mSlowTime = 0f;
		}
	}

	public class Collider2D : Behaviour
	{
		[SerializeField] private bool mIsTrigger;
		[SerializeField] private Vector2 mOffset;

		public bool isTrigger { get { return mIsTrigger; } set { mIsTrigger = value; } }
		public Vector2 offset { get { return mOffset; } set { mOffset = value; } }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		internal Vector2 Center => transform.TransformPoint(mOffset);
		internal float Scale => Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
		internal bool Live => !mDestroyed && enabled && gameObject.activeInHierarchy;

		public bool OverlapPoint(Vector2 point) => Physics2D.Contains(this, point);
	}

	public sealed class CircleCollider2D : Collider2D
	{
		[SerializeField] private float mRadius = 0.5f;
		public float radius { get { return mRadius; } set { mRadius = value; } }
		internal float WorldRadius => mRadius * Scale;
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 mSize = Vector2.one;
		public Vector2 size { get { return mSize; } set { mSize = value; } }
		internal Vector2 WorldHalf => new Vector2(Math.Abs(mSize.x * transform.lossyScale.x), Math.Abs(mSize.y * transform.lossyScale.y)) / 2f;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float fraction { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>
		/// Every contact bounces with restitution 0.8, whereas Unity takes bounciness from the
		/// colliders' physics material, whose default is 0, so plain Unity bodies do not bounce.
		/// </summary>
		const float cRestitution = 0.8f;
		const int cUiLayer = 5;
		static readonly HashSet<(Collider2D, Collider2D)> sContacts = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(Collider2D, Collider2D)> sTriggers = new HashSet<(Collider2D, Collider2D)>();

		static IEnumerable<Collider2D> Colliders => Engine.sObjects.ToArray()
			.Where(go => go.activeInHierarchy)
			.SelectMany(go => go.GetComponents<Collider2D>())
			.Where(c => c.Live);

		#region Simulation

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.sObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null) body.Integrate(dt);
			}

			Collider2D[] colliders = Colliders.Where(c => c.gameObject.layer != cUiLayer).ToArray();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			HashSet<(Collider2D, Collider2D)> triggering = new HashSet<(Collider2D, Collider2D)>();
			List<Action> messages = new List<Action>();

			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra != null && ra == rb) continue;
					if (!Overlap(a, b, out Vector2 normal, out float depth)) continue;
					var pair = (a, b);

					if (a.isTrigger || b.isTrigger)
					{
						if (ra == null && rb == null) continue;
						triggering.Add(pair);
						if (!sTriggers.Contains(pair))
						{
							messages.Add(() => Engine.Broadcast(a.gameObject, "OnTriggerEnter2D", b));
							messages.Add(() => Engine.Broadcast(b.gameObject, "OnTriggerEnter2D", a));
						}
						continue;
					}

					bool dynamicA = ra != null && ra.Dynamic, dynamicB = rb != null && rb.Dynamic;
					if (!dynamicA && !dynamicB) continue;
					touching.Add(pair);
					Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
					Resolve(ra, rb, normal, depth);
					if (!sContacts.Contains(pair))
					{
						Collision2D forA = new Collision2D { gameObject = b.gameObject, rigidbody = rb, relativeVelocity = vb - va };
						Collision2D forB = new Collision2D { gameObject = a.gameObject, rigidbody = ra, relativeVelocity = va - vb };
						messages.Add(() => Engine.Broadcast(a.gameObject, "OnCollisionEnter2D", forA));
						messages.Add(() => Engine.Broadcast(b.gameObject, "OnCollisionEnter2D", forB));
					}
				}
			}

			foreach ((Collider2D a, Collider2D b) in sTriggers)
			{
				if (triggering.Contains((a, b))) continue;
				if (a.Live) messages.Add(() => Engine.Broadcast(a.gameObject, "OnTriggerExit2D", b));
				if (b.Live) messages.Add(() => Engine.Broadcast(b.gameObject, "OnTriggerExit2D", a));
			}

			sContacts.Clear();
			sContacts.UnionWith(touching);
			sTriggers.Clear();
			sTriggers.UnionWith(triggering);
			foreach (Action message in messages) message();
		}

		static void Resolve(Rigidbody2D ra, Rigidbody2D rb, Vector2 normal, float depth)
		{
			float invA = ra != null ? ra.InverseMass : 0f, invB = rb != null ? rb.InverseMass : 0f;
			float sum = invA + invB;
			if (sum <= 0f) return;
			Vector2 correction = normal * (depth / sum);
			if (invA > 0f) ra.position -= correction * invA;
			if (invB > 0f) rb.position += correction * invB;

			Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
			float approach = Vector2.Dot(vb - va, normal);
			if (approach >= 0f) return;
			float impulse = -(1f + cRestitution) * approach / sum;
			if (invA > 0f) ra.velocity = va - normal * (impulse * invA);
			if (invB > 0f) rb.velocity = vb + normal * (impulse * invB);
		}

		#endregion

		#region Shapes

		// 겹침 판정: normal은 a에서 b 방향
		static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
		{
			normal = Vector2.right;
			depth = 0f;
			if (a is CircleCollider2D ca && b is CircleCollider2D cb)
			{
				Vector2 d = cb.Center - ca.Center;
				float dist = d.magnitude, sum = ca.WorldRadius + cb.WorldRadius;
				if (dist >= sum) return false;
				normal = dist > 1e-4f ? d / dist : Vector2.right;
				depth = sum - dist;
				return true;
			}
			if (a is BoxCollider2D ba && b is BoxCollider2D bb)
			{
				Vector2 d = bb.Center - ba.Center;
				Vector2 h = ba.WorldHalf + bb.WorldHalf;
				float ox = h.x - Math.Abs(d.x), oy = h.y - Math.Abs(d.y);
				if (ox <= 0f || oy <= 0f) return false;
				if (ox < oy) { normal = new Vector2(Math.Sign(d.x) == 0 ? 1 : Math.Sign(d.x), 0f); depth = ox; }
				else { normal = new Vector2(0f, Math.Sign(d.y) == 0 ? 1 : Math.Sign(d.y)); depth = oy; }
				return true;
			}
			if (a is CircleCollider2D circle && b is BoxCollider2D box) return CircleBox(circle, box, out normal, out depth);
			if (a is BoxCollider2D box2 && b is CircleCollider2D circle2)
			{
				bool hit = CircleBox(circle2, box2, out normal, out depth);
				normal = -normal;
				return hit;
			}
			return false;
		}

		// normal: 원에서 상자 방향
		static bool CircleBox(CircleCollider2D circle, BoxCollider2D box, out Vector2 normal, out float depth)
		{
			Vector2 c = circle.Center, center = box.Center, half = box.WorldHalf;
			float r = circle.WorldRadius;
			Vector2 local = c - center;
			Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
			bool inside = closest == local;
			if (inside)
			{
				float ex = half.x - Math.Abs(local.x), ey = half.y - Math.Abs(local.y);
				if (ex < ey) { normal = new Vector2(local.x >= 0 ? -1f : 1f, 0f); depth = ex + r; }
				else { normal = new Vector2(0f, local.y >= 0 ? -1f : 1f); depth = ey + r; }
				return true;
			}
			Vector2 d = closest - local;
			float dist = d.magnitude;
			normal = dist > 1e-4f ? d / dist : Vector2.right;
			depth = r - dist;
			return dist < r;
		}

		internal static bool Contains(Collider2D c, Vector2 p)
		{
			if (c is CircleCollider2D circle) return (p - circle.Center).magnitude <= circle.WorldRadius;
			if (c is BoxCollider2D box)
			{
				Vector2 d = p - box.Center, h = box.WorldHalf;
				return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
			}
			return false;
		}

		static bool OverlapsCircle(Collider2D c, Vector2 p, float radius)
		{
			if (c is CircleCollider2D circle) return (p - circle.Center).magnitude < circle.WorldRadius + radius;
			if (c is BoxCollider2D box)
			{
				Vector2 d = p - box.Center, h = box.WorldHalf;
				Vector2 closest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
				return (d - closest).magnitude < radius;
			}
			return false;
		}

		static bool OverlapsBox(Collider2D c, Vector2 center, Vector2 half)
		{
			if (c is CircleCollider2D circle)
			{
				Vector2 d = circle.Center - center;
				Vector2 closest = new Vector2(Mathf.Clamp(d.x, -half.x, half.x), Mathf.Clamp(d.y, -half.y, half.y));
				return (d - closest).magnitude < circle.WorldRadius;
			}
			if (c is BoxCollider2D box)
			{
				Vector2 d = box.Center - center, h = box.WorldHalf + half;
				return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
			}
			return false;
		}

		#endregion

		#region Queries

		public static Collider2D OverlapCircle(Vector2 point, float radius) =>
			Colliders.Where(c => OverlapsCircle(c, point, radius)).OrderBy(c => (c.Center - point).magnitude).FirstOrDefault();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
			Colliders.Where(c => OverlapsCircle(c, point, radius)).ToArray();

		/// <summary>A zero direction tests the point itself (the nearest to the camera wins); else the first collider along the ray.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			if (direction.sqrMagnitude < 1e-8f)
			{
				Collider2D hit = Colliders.Where(c => Contains(c, origin)).OrderBy(c => c.transform.position.z).FirstOrDefault();
				return new RaycastHit2D { collider = hit, point = origin };
			}
			return Sweep(origin, direction, distance, c => (Vector2 p) => Contains(c, p));
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity)
		{
			// The angle argument is ignored and the box stays axis-aligned, while Unity rotates
			// the cast box by angle degrees.
			Vector2 half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2f;
			return Sweep(origin, direction, distance, c => (Vector2 p) => OverlapsBox(c, p, half));
		}

		// 1 단위씩 이동하며 처음 닿는 충돌체를 찾음
		static RaycastHit2D Sweep(Vector2 origin, Vector2 direction, float distance, Func<Collider2D, Func<Vector2, bool>> test)
		{
			Vector2 dir = direction.normalized;
			float max = Math.Min(distance, 4000f);
			Collider2D[] colliders = Colliders.ToArray();
			// The path is sampled at whole-unit steps up to 4000 units, so colliders thinner than
			// a step can be missed. The hit point is the first sampled point inside a collider,
			// not the exact surface point Unity returns.
			for (float t = 0f; t <= max; t += 1f)
			{
				Vector2 p = origin + dir * t;
				foreach (Collider2D c in colliders)
				{
					if (test(c)(p))
					{
						return new RaycastHit2D { collider = c, point = p, fraction = float.IsInfinity(distance) ? 0f : t / distance };
					}
				}
			}
			return new RaycastHit2D();
		}

		#endregion
	}
}
