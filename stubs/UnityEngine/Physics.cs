// Stand-in for the Unity engine's physics, plain and without gravity: bodies move by their
// velocities, wheels brake and steer, box colliders send the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		bool _kinematic;

		public bool isKinematic
		{
			get { return _kinematic; }
			set { _kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (_kinematic) return;
			float dt = Engine.Step;
			if (mode == ForceMode.Force) velocity += force * (dt / mass);
			else if (mode == ForceMode.Acceleration) velocity += force * dt;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		/// <summary>
		/// The torque is divided by mass rather than by the inertia tensor, as Unity does, and
		/// applied at once as a change of angular velocity over one step. The cap of 7 matches
		/// Unity's default maximum angular velocity.
		/// </summary>
		public void AddRelativeTorque(float x, float y, float z)
		{
			if (_kinematic) return;
			angularVelocity += transform.rotation * new Vector3(x, y, z) * (Engine.Step / mass);
			if (angularVelocity.magnitude > 7) angularVelocity = angularVelocity.normalized * 7;
		}
	}

	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
	}

	public class WheelCollider : Collider
	{
		public float brakeTorque;
		/// <summary>
		/// Move reads only brakeTorque and steerAngle, so motorTorque drives nothing here, unlike a
		/// Unity wheel, which it turns.
		/// </summary>
		public float motorTorque;
		public float steerAngle;
	}

	public struct ContactPoint
	{
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		const float WheelBase = 2.5f;
		static HashSet<long> _touching = new HashSet<long>();

		internal static void Clear() { _touching.Clear(); }

		internal static void Simulate(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.live)
					foreach (Component c in g.components)
					{
						if (c is Collider) colliders.Add((Collider)c);
						if (c is Rigidbody && !((Rigidbody)c).isKinematic) bodies.Add((Rigidbody)c);
					}
			Rigidbody[] owners = colliders.ConvertAll(c => c.body).ToArray();
			foreach (Rigidbody b in bodies) Move(b, colliders, owners, dt);
			Overlaps(colliders, owners);
		}

		static void Move(Rigidbody b, List<Collider> colliders, Rigidbody[] owners, float dt)
		{
			Transform t = b.transform;
			float brake = 0, steer = 0;
			for (int i = 0; i < colliders.Count; i++)
			{
				WheelCollider w = colliders[i] as WheelCollider;
				if (w == null || owners[i] != b) continue;
				brake += w.brakeTorque;
				if (Math.Abs(w.steerAngle) > Math.Abs(steer)) steer = w.steerAngle;
			}
			// the wheels turn the body about the vertical, as on the flat road (no gravity keeps it level)
			float forward = Vector3.Dot(b.velocity, t.forward);
			float yaw = forward * (float)Math.Tan(steer * Mathf.Deg2Rad) / WheelBase * dt * Mathf.Rad2Deg;
			if (yaw != 0)
			{
				Quaternion turn = Quaternion.AngleAxis(yaw, Vector3.up);
				t.rotation = turn * t.rotation;
				b.velocity = turn * b.velocity;
				b.angularVelocity = turn * b.angularVelocity;
			}
			float speed = b.velocity.magnitude;
			if (brake > 0 && speed > 0) b.velocity = b.velocity * (Math.Max(0, speed - brake / b.mass * dt) / speed);
			b.angularVelocity = b.angularVelocity * Mathf.Clamp01(1 - b.angularDrag * dt);
			t.position += b.velocity * dt;
			float spin = b.angularVelocity.magnitude;
			if (spin > 0) t.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, b.angularVelocity) * t.rotation;
		}

		static void Overlaps(List<Collider> colliders, Rigidbody[] body)
		{
			HashSet<long> now = new HashSet<long>();
			int n = colliders.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			for (int i = 0; i < n; i++)
			{
				Collider c = colliders[i];
				Vector3 mid = c.transform.position + c.center, half = c.size * 0.5f;
				min[i] = mid - half; max[i] = mid + half;
			}
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if ((body[i] == null && body[j] == null) || body[i] == body[j]) continue;
					if (!(min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y && min[j].y < max[i].y
						&& min[i].z < max[j].z && min[j].z < max[i].z)) continue;
					Collider a = colliders[i], b = colliders[j];
					long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
					now.Add(key);
					bool fresh = !_touching.Contains(key);
					// Triggers get only enter and stay messages and solid boxes only enter. No
					// exit messages and no OnCollisionStay are sent, and touching solid boxes are
					// not pushed apart, unlike in Unity.
					if (a.isTrigger || b.isTrigger)
					{
						string message = fresh ? "OnTriggerEnter" : "OnTriggerStay";
						Send(a, body[i], message, b);
						Send(b, body[j], message, a);
					}
					else if (fresh)
					{
						Send(a, body[i], "OnCollisionEnter", Hit(a, b, body[j]));
						Send(b, body[j], "OnCollisionEnter", Hit(b, a, body[i]));
					}
				}
			_touching = now;
		}

		static Collision Hit(Collider own, Collider other, Rigidbody otherBody)
		{
			return new Collision
			{
				gameObject = otherBody != null ? otherBody.gameObject : other.gameObject,
				contacts = new[] { new ContactPoint { thisCollider = own, otherCollider = other } }
			};
		}

		static void Send(Collider c, Rigidbody body, string message, object arg)
		{
			if (c.destroyed) return;
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
