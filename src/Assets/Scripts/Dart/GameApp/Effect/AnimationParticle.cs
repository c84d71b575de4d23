/*
 * Wraps a ParticleSystem as a pooled effect. The system's duration becomes the effect duration,
 * its loop flag follows mLooping, and the effect ends once the system reports that it has stopped.
 */
using UnityEngine;

namespace Dart
{
	namespace GameApp
	{
		public class AnimationParticle : EffectBehaviour
		{
			public float mStartSize;

			private ParticleSystem mSystem;

			private void Awake()
			{
				mSystem = GetComponent<ParticleSystem>();
                mDuration = mSystem.duration;
                mSystem.loop = mLooping;
            }

			protected override void UpdateAnimation()
			{
				if (mSystem.isStopped)
				{
					EndAnimation();
				}
			}
		}
	}
}
