namespace Dart.GameApp
{
    // 확인 팝업의 결과를 받음(appData: 팝업을 띄울 때 넘긴 값)
    public interface IConfirmPopupListener
    {
        /// <summary>
        /// confirm is false when the user declined. PpContinue then ignores appData.
        /// </summary>
        void ReceiveMessage( object appData, bool confirm );
    }
}
