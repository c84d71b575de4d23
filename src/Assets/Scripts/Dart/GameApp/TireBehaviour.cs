/*
 * When a non-kinematic body hits the tire, the tire speeds that body up by 10% after one fixed
 * step. It then shakes itself 3 units back and forth along the body's direction of travel, in
 * eight swings of about 0.05 s each. mVibration blocks a new shake while one is running and is
 * reset each stage.
 */
using UnityEngine;
using System.Collections;
using Dart.Utility;

namespace Dart.GameApp
{
	public class TireBehaviour : ActorBehaviour
	{
		private bool mVibration = false;

		public override void ReadyForStage()
		{
			base.ReadyForStage();
			mVibration = false;
		}

		protected override void Hit(Collision2D collision)
		{
			base.Hit(collision);

			// This check comes after base.Hit, so normal hit handling still runs during a shake.
			if(mVibration)
				return;

			var other = collision.gameObject.GetComponent<ActorBehaviour>();

			if(collision.rigidbody.isKinematic)
				return;

			StartCoroutine(CoShake(other));
		}

		private IEnumerator CoShake(ActorBehaviour ab)
		{
			mVibration = true;
			var other = ab.GetComponent<Rigidbody2D>();
			// Direction and speed are taken at the moment of the hit, before the next physics step
			// changes them.
			var direction = (Vector3)other.velocity.normalized;
			var power = other.velocity.magnitude;

			yield return new WaitForFixedUpdate();
			// If the other actor died in that step, it gets no boost and no shake.
			if(ab.IsDead())
			{
				mVibration = false;
				yield break;
			}

			other.velocity = other.velocity * 1.1f;

			var amount = direction * 3f;
			var startPosition = transform.localPosition;
			var endPosition = transform.localPosition + amount;

			// Start and end swap after each leg, so the eight legs go out and back and leave the
			// tire at its starting position.
			for(var i = 0; i < 8; i++)
			{
				var percentage = 0f;

				while(percentage <= 1f)
				{
					yield return null;
					percentage += Time.smoothDeltaTime / 0.05f;
					transform.localPosition = Vector3.Lerp(startPosition, endPosition, percentage);
				}

				var temp = startPosition;
				startPosition = endPosition;
				endPosition = temp;
			}

			mVibration = false;
		}

	}
}
