namespace Dart.GameApp
{
	// 스프라이트 이름의 일부(<actor>_<status>_00)라서 소문자
	public enum EActorStatus
	{
		/// <summary>
		/// Names are used as text in sprite names; renaming one breaks the sprite lookup.
		/// </summary>
		stnby,
		att,
		beatt,
		die
	}
}
