namespace Dart.GameApp
{
    // GameUi 의 물약 버튼을 눌렀을 때
    public interface IPotionClickable
    {
        /// <summary>
        /// Unlike item clicks, this reports nothing back about whether the potion was used.
        /// </summary>
        void OnPotionClick( EPotionType type );
    }
}
