/*
 * Configures the inherited rise-and-fade animation to move this object up 80 units over 1 second.
 */
namespace Dart
{
	namespace GameApp
	{
		public class CharacterDieGhost : MoveUpAndFadeOut
		{
			private void Awake()
			{
				SetTargetObject(gameObject);
				SetDistance(80f);
				SetDuration(1f);
			}
		}
	}
}
