namespace Dart.GameApp
{
    // EggSelectBox 의 알을 눌렀을 때(selected: 선택됨 여부)
    public interface IEggClickable
    {
        /// <summary>
        /// Called once per press, with the actor type of the pressed egg.
        /// </summary>
        void OnClick( EActorType actorType, bool selected );
    }
}
