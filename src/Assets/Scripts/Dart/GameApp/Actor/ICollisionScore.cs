using UnityEngine;

namespace Dart.GameApp
{
	// CollisionScoreProxy 가 충돌 점수, 코인을 전달
	public interface ICollisionScore
	{
		/// <summary>
		/// Each score or coin comes with the position it belongs to.
		/// </summary>
		void SetScore( int score, Vector3 collisionPosition );
		void SetCoin( int coin, Vector3 position );
	}
}
