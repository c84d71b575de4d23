/*
 * Static relay holding a single score listener. AddListener replaces it, SendScore drops scores of
 * zero or less, and SendCoin also adds the coins to the temporary total in GameStatus.
 */
using UnityEngine;
using Dart.GameApp;

public static class CollisionScoreProxy
{
	private static ICollisionScore sListener;

	public static void AddListener( ICollisionScore listener )
	{
		sListener = listener;
	}

	public static void SendScore( int score, Vector3 collisionPosition )
	{
		if(score <= 0)
			return;

		sListener.SetScore(score, collisionPosition);
	}

	public static void SendCoin( int coin, Vector3 position )
	{
		GameStatus.AddTemporaryCoin(coin);
		sListener.SetCoin(coin, position);
	}
}
