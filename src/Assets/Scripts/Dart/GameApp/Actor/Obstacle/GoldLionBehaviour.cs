/*
 * Obstacle that, after the base hit effect, cuts a non-kinematic colliding body's velocity to a
 * tenth.
 */
using UnityEngine;

namespace Dart.GameApp
{
	public class GoldLionBehaviour : ActorBehaviour
	{
		protected override void Hit( Collision2D collision )
		{
			base.Hit(collision);

			if( collision.rigidbody.isKinematic )
				return;

			collision.rigidbody.velocity = collision.rigidbody.velocity * 0.1f;
		}
	}
}
