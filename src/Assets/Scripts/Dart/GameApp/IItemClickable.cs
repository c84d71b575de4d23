namespace Dart.GameApp
{
    // GameUi 의 아이템 버튼을 눌렀을 때, 아이템을 썼으면 true
    public interface IItemClickable
    {
        /// <summary>
        /// Return true only when the item was really used by this click.
        /// </summary>
        bool OnItemClick( EItemType type );
    }
}
