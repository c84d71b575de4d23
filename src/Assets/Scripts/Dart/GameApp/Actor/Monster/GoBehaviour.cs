/*
 * Monster whose sprite, health gauge and gauge background start at 10 percent alpha. After each
 * turn it fades over about 0.6 s: out when GameStatus is in AfterMonsterTurn, and in otherwise.
 * ReadyForStage must run first, because it finds the Gage child that SetFade also recolors. Once a
 * hit leaves health at zero, it fades in and stops reacting to turns.
 */
using System.Collections;
using UnityEngine;


namespace Dart.GameApp
{
	public class GoBehaviour : MonsterBehaviour
	{
		private const float cFadeOutAlpha = 0.1f;
		private tk2dSprite mGageBg;
		private bool mPossibleFade = true;

		public override void ReadyForStage()
		{
			mPossibleFade = true;
			base.ReadyForStage ();
			GetComponent<tk2dSprite>().color = new Color(1, 1, 1, cFadeOutAlpha);
			mGageBg = transform.Find("Gage").GetComponent<tk2dSprite>();
			SetFade(cFadeOutAlpha);
		}

		public override void AfterTurn()
		{
			base.AfterTurn();
			
			if( mPossibleFade )
			{
				bool fade = !GameStatus.CheckStatus( EGameStatus.AfterMonsterTurn );
				DoFade(fade);
			}
		}

		private void DoFade( bool fade )
		{
			StartCoroutine( CoFade(fade) );
		}
		
		private IEnumerator CoFade( bool fadeIn )
		{
			float startAlpha = (fadeIn) ? cFadeOutAlpha : 1.0f;
			float endAlpha = (fadeIn) ? 1.0f : cFadeOutAlpha;
			float percentage = 0.0f;
			
			// 0.6 초 이동
			while( percentage <= 1.0f )
			{
				yield return null;
				percentage += Time.smoothDeltaTime/0.6f;
				
				// The last step can overshoot 1, and Lerp clamps it to the end alpha.
				float alpha = Mathf.Lerp(startAlpha, endAlpha, percentage);
				SetFade(alpha);
			}
		}

		private void SetFade( float alpha )
		{
			GetComponent<tk2dSprite>().color = new Color(1,1,1, alpha);
			mGage.color = new Color( mGage.color.r, mGage.color.g, mGage.color.b, alpha);
			mGageBg.color = new Color( mGageBg.color.r, mGageBg.color.g, mGageBg.color.b, alpha);
		}

		protected override void Hit(Collision2D collision)
		{
			base.Hit(collision);
			
			if( 0 >= mCurrentHealth )
			{
				mPossibleFade = false;
				DoFade(true);
			}
		}
	}
}
