namespace Dart.GameApp
{
	using UnityEngine;
	
	/// <summary>
	/// Unity의 3D Rigidbody.AddExplosionForce를 2D 물리에 옮긴 것.
	/// </summary>
	public static class Rigidbody2DExtension
	{
		public static void	AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float radius)
		{
			AddExplosionForce(body, explosionForce, explosionPosition, radius, 0f);
		}
		
		/// <summary>
		/// 폭발 위치에서 몸체를 밀어낸다. 힘은 폭발 위치에서 가장 세고 radius에서 0이 되도록 줄어든다.
		/// (radius가 0 이하면 거리와 상관없이 같은 힘)
		/// upwardsModifier만큼 폭발 위치를 아래로 내린 것처럼 방향을 잡아 위로 띄우는 힘을 더한다.
		/// </summary>
		public static void	AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float radius, float upwardsModifier)
		{
			// Only x and y of the explosion are used; z is ignored.
			Vector2		offset		= body.position - new Vector2(explosionPosition.x, explosionPosition.y);
			float		distance	= offset.magnitude;
			
			// 폭발 범위 밖
			if (0f < radius && radius <= distance)
			{
				return;
			}
			
			// Linear falloff: radius 100 at distance 25 gives 0.75 of the force.
			float		falloff		= 0f < radius ? 1f - distance / radius : 1f;
			
			Vector2		direction	= offset;
			direction.y				+= upwardsModifier;
			
			// 폭발 위치와 딱 겹쳐 밀어낼 방향이 없다
			if (direction.sqrMagnitude <= 0f)
			{
				return;
			}
			
			// Force mode, so one call pushes for a single physics step.
			body.AddForce(direction.normalized * (explosionForce * falloff), ForceMode2D.Force);
		}
	}
}
