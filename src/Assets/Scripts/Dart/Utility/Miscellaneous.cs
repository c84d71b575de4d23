namespace Dart.Utility
{
	using UnityEngine;
	
	using System.Collections.Generic;
	
	public static class Miscellaneous
	{
		/// <summary>
		/// Transform(RectTransform 포함)이 붙은 GameObject를 켜고 끈다.
		/// </summary>
		public static void	SetActive(this Transform t, bool active)
		{
			t.gameObject.SetActive(active);
		}
		
		/// <summary>
		/// 리스트의 맨 앞에 넣는다. 이미 있으면 맨 앞으로 옮긴다.
		/// </summary>
		public static void	InsertToFirstOrMoveToFirst<T>(List<T> list, T item)
		{
			list.Remove(item);
			list.Insert(0, item);
		}
		
		/// <summary>
		/// 리스트에 있으면 뺀다.
		/// </summary>
		public static void	RemoveIfExist<T>(List<T> list, T item)
		{
			// 없으면 List.Remove는 아무것도 하지 않는다.
			list.Remove(item);
		}
	}
}
