namespace Dart.GameApp
{
	// 이펙트가 끝나면 EffectBehaviour 가 알려줌
	public interface IEffectEvent
	{
		/// <summary>
		/// eb identifies which effect ended, so one listener can serve several effects.
		/// </summary>
		void OnEndListener( EffectBehaviour eb );
	}
}
