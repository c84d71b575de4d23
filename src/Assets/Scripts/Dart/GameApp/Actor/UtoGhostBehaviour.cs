/*
 * Pooled ghost for the Uto skill: ShowGhostEffect attaches an effect to the ghost, and ReturnGhost
 * sends that effect and the ghost back to their pools.
 */
using UnityEngine;

namespace Dart.GameApp
{
	public class UtoGhostBehaviour : SkillGhostBehaviour 
	{
		private EffectBehaviour mEffect;

		public UtoGhostBehaviour ()
		{
		
		}

		public override void ShowGhostEffect ()
		{
			mEffect	= EffectManager.ShowEffect(EEffectType.SkillBoostShotErai, transform, Vector3.zero);
		}

		public override void ReturnGhost ()
		{
			mEffect.GoPool();
			
			ObjectPool.Instance.ReturnGhost(gameObject);
		}

		void OnTriggerEnter2D(Collider2D col){

			Debug.Log (":: UToGhostBehaviour" + col.name);
		}

	}

}
