/*
 * Moves objects between the pool's inactive root and the game area by reparenting with
 * worldPositionStays false, so an object keeps its local position, rotation and scale rather than
 * its world ones. ObjectPool.InitObjectPool must have run first, because every move reads
 * ObjectPool.Instance.
 */
using UnityEngine;

namespace Dart.GameApp
{
	/// <summary>
	/// 보관소(꺼진 곳)와 게임 영역(월드 원점) 사이를 오가는 확장
	/// </summary>
	public static class GameObjectExtension
	{
		// 화면 밖 위치
		private static readonly Vector2 cInvisiblePosition = new Vector2(10000.0f, 10000.0f);

		public static void GoPool(this GameObject obj)
		{
			obj.transform.SetParent(ObjectPool.Instance.PoolRoot, false);
		}

		public static void GoGameArea(this GameObject obj)
		{
			obj.transform.SetParent(ObjectPool.Instance.GameArea, false);
		}

		public static void GoInvisiblePosition(this GameObject obj)
		{
			Vector3 position = obj.transform.localPosition;
			// Keeps the current z, so only x and y jump to the off-screen point.
			obj.transform.localPosition = new Vector3(cInvisiblePosition.x, cInvisiblePosition.y, position.z);
		}

		public static void GoGameAreaInvisiblePosition(this GameObject obj)
		{
			// The object ends up inside the game area at local (10000, 10000), still active but
			// out of sight.
			obj.GoGameArea();
			obj.GoInvisiblePosition();
		}

		public static void GoPool(this Component component)
		{
			component.gameObject.GoPool();
		}

		public static void GoGameArea(this Component component)
		{
			component.gameObject.GoGameArea();
		}
	}
}
