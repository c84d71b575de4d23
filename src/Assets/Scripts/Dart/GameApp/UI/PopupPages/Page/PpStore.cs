/*
 * A store popup whose SetTab selects a tab on its SubToggle. It uses the StoreItemType value as
 * the index: Dimon 0, Coin 1, Gift 2, Heart 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpStore : PopupPage
    {
        public enum StoreItemType
        {
            Dimon,
            Coin,
            Gift,
            Heart,
        }

        public PpStore()
        {
        }

        public void SetTab(StoreItemType type)
        {
            int index = (int)type;

            GetComponent<SubToggle>().SetValue(index);
        }
    }

}
