/*
 * OnDespawn resets the attached Rigidbody's linear and angular velocity to zero, and OnSpawn does
 * nothing. Both are virtual, so subclasses can override them.
 */
using UnityEngine;

namespace Lean
{
	/// <summary>This class allows you to zero the velocity of the current rigidbody when despawned.</summary>
	[RequireComponent(typeof(Rigidbody))]
	public class LeanPooledRigidbody : MonoBehaviour
	{
		protected virtual void OnSpawn()
		{
		}

		protected virtual void OnDespawn()
		{
			var body = GetComponent<Rigidbody>();
			
			body.velocity        = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
	}
}
