namespace Dart.Utility
{
	/// <summary>
	/// 배경 음악. 이름이 곧 Resources/Sound 아래의 파일 이름이다.
	/// </summary>
	public enum EAudioMusic
	{
		Bgm,
	}
}
