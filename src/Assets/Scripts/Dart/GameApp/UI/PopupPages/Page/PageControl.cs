/*
 * Shows a row of page dots in a Text. SetNumberOfPages and SetCurrentPage each clamp the current
 * index into range and then call Refresh, which rebuilds the whole string.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    /// <summary>
    /// 몇 쪽 중 몇 번째 쪽인지 Text(mText)에 ●○○ 처럼 쓴다.
    /// </summary>
    public class PageControl : MonoBehaviour
    {
        private const string cCurrentDot = "●";
        private const string cOtherDot = "○";

        public Text mText;

        private int mNumberOfPages;
        private int mCurrentPage;

        public void SetNumberOfPages(int count)
        {
            mNumberOfPages = Mathf.Max(0, count);
            // The count may have shrunk, so the old current page is clamped again.
            mCurrentPage = ClampPage(mCurrentPage);
            Refresh();
        }

        public void SetCurrentPage(int page)
        {
            mCurrentPage = ClampPage(page);
            Refresh();
        }

        private int ClampPage(int page)
        {
            // With 3 pages, page 5 clamps to 2. With 0 pages, the upper bound is Max(0, -1) = 0,
            // so the index stays 0 and Refresh writes an empty string.
            return Mathf.Clamp(page, 0, Mathf.Max(0, mNumberOfPages - 1));
        }

        private void Refresh()
        {
            StringBuilder dots = new StringBuilder();

            for (int i = 0; i < mNumberOfPages; ++i)
            {
                if (0 < i)
                {
                    dots.Append(' ');
                }
                dots.Append(i == mCurrentPage ? cCurrentDot : cOtherDot);
            }

            mText.text = dots.ToString();
        }
    }
}
