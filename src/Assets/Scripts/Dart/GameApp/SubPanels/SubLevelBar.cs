/*
 * Scales a bar image's width to a fraction of a maximum size supplied by the caller.
 */
using Dart.GameApp;
using Dart.Utility;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubLevelBar : MonoBehaviour
    {
        public Image mLevelBar;



        Vector2 mOriginalSize;

        public void SetMaxSize(Vector2 maxSize)
        {
            // Must be called before SetSize; until then the maximum is zero and SetSize collapses
            // the bar to 0 by 0.
            mOriginalSize = maxSize;
        }

        public void SetSize(float percentage)
        {
            // Only the upper end is capped at 1: with a maximum of (200, 10), 0.5 gives (100, 10).
            percentage = Mathf.Min(1, percentage);
            Vector2 v = mOriginalSize;
            v.x = mOriginalSize.x * percentage;
            mLevelBar.rectTransform.sizeDelta = v;
        }
    }
}
