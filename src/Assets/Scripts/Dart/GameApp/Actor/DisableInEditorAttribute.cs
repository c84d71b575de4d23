using System;

namespace Dart.GameApp
{
	// 인스펙터에서 고치지 않을 직렬화 필드 표시 (표시만 하고 동작은 없음)
	[AttributeUsage( AttributeTargets.Field )]
	public class DisableInEditorAttribute : Attribute
	{
	}
}
