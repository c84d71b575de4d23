namespace Dart.GameApp
{
    // 이어하기 팝업(PpContinue)에서 고른 것을 게임에 알려줌
    public interface IContinue
    {
        void FinishGame();
        /// <summary>
        /// PpContinue passes its price constant cDimonPrice (3) as the turn count.
        /// </summary>
        void AddTurn( int turnCount );
        // 죽은 틴보들을 알로 되살림
        void ResurrectionEgg( EActorType[] heros );
    }
}
