/*
 * Trigger area that multiplies the velocity of each body entering it by 1.1.
 */
using UnityEngine;


namespace Dart.GameApp
{
	public class BlackIceBehaviour : ActorBehaviour
	{
		void OnTriggerEnter2D( Collider2D other )
		{
			other.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		}
	}
}
