namespace Dart.Utility
{
	/// <summary>
	/// 효과음. 이름이 곧 Resources/Sound 아래의 파일 이름이다.
	/// </summary>
	public enum EAudioSound
	{
		SoundCrash,		// 폭발, 부딪혀 부서짐
		SoundImpact,	// 캐릭터끼리 부딪힘
	}
}
