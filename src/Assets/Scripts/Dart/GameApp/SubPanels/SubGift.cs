/*
 * Wires the first three purchase buttons to OnPurchaseClick, each passing its own position in the
 * array.
 */
using Dart.GameApp;
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubGift : MonoBehaviour
    {
        public Button[] mPurchase;

        void Start()
        {
            for (int i = 0; i < 3; ++i)
            {
                // A per-iteration copy, so each lambda keeps its own 0, 1 or 2 instead of the
                // loop's final value.
                int index = i;
                this.mPurchase[i].onClick.RemoveAllListeners();
                this.mPurchase[i].onClick.AddListener(()=>this.OnPurchaseClick(index));
            }
        }

        void OnPurchaseClick(int index)
        {

        }
    }
}
