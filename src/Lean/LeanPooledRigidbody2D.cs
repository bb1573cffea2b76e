/*
 * OnDespawn zeroes the attached Rigidbody2D's velocity and its angular velocity, which is a single
 * float. OnSpawn is empty, and both methods can be overridden.
 */
using UnityEngine;

namespace Lean
{
	/// <summary>This class allows you to zero the velocity of the current rigidbody when despawned.</summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class LeanPooledRigidbody2D : MonoBehaviour
	{
		protected virtual void OnSpawn()
		{
		}
			
		protected virtual void OnDespawn()
		{
			var body = GetComponent<Rigidbody2D>();
				
			body.velocity        = Vector2.zero;
			body.angularVelocity = 0.0f;
		}
	}
}
