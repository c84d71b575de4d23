namespace Dart.Utility
{
	using UnityEngine;
	
	/// <summary>
	/// start에서 end까지 t(0 ~ 1)에 따라 움직이는 이징 곡선.
	/// 호출하는 쪽의 t가 마지막 프레임에 1을 조금 넘을 수 있어 0 ~ 1로 자른다.
	/// </summary>
	public static class Easing
	{
		// 끝을 조금 넘어갔다가 돌아온다.
		public static float	EaseOutBack(float start, float end, float t)
		{
			const	float	cOvershoot	= 1.70158f;
			
			t		= Mathf.Clamp01(t) - 1f;
			end		-= start;
			
			return end * (t * t * ((cOvershoot + 1f) * t + cOvershoot) + 1f) + start;
		}
		
		// 끝에 닿은 뒤 튕기다 멈춘다.
		public static float	EaseOutBounce(float start, float end, float t)
		{
			t		= Mathf.Clamp01(t);
			end		-= start;
			
			if (t < 1f / 2.75f)
			{
				return end * (7.5625f * t * t) + start;
			}
			else if (t < 2f / 2.75f)
			{
				t	-= 1.5f / 2.75f;
				return end * (7.5625f * t * t + 0.75f) + start;
			}
			else if (t < 2.5f / 2.75f)
			{
				t	-= 2.25f / 2.75f;
				return end * (7.5625f * t * t + 0.9375f) + start;
			}
			else
			{
				t	-= 2.625f / 2.75f;
				return end * (7.5625f * t * t + 0.984375f) + start;
			}
		}
		
		// 원의 사분면 모양으로 빠르게 출발해 천천히 멈춘다.
		public static float	EaseOutCirc(float start, float end, float t)
		{
			t		= Mathf.Clamp01(t) - 1f;
			end		-= start;
			
			return end * Mathf.Sqrt(1f - t * t) + start;
		}
		
		public static float	EaseOutCubic(float start, float end, float t)
		{
			t		= Mathf.Clamp01(t) - 1f;
			end		-= start;
			
			return end * (t * t * t + 1f) + start;
		}
	}
}
