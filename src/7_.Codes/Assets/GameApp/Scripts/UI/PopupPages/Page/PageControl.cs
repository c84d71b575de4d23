using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
	/// <summary>
	/// 몇 쪽 중 몇 번째 쪽인지 점으로 보여준다.
	/// 점 Image들(mDots)이 있으면 지금 쪽의 점 색을 바꾸고, Text(mText)가 있으면 ●○○ 처럼 쓴다.
	/// </summary>
	public class PageControl : MonoBehaviour
	{
		private const string cCurrentDot = "●";
		private const string cOtherDot = "○";

		public Image[] mDots;
		public Text mText;
		public Color mCurrentColor = Color.white;
		public Color mOtherColor = new Color(1f, 1f, 1f, 0.4f);

		private int mNumberOfPages;
		private int mCurrentPage;

		public void SetNumberOfPages(int count)
		{
			mNumberOfPages = Mathf.Max(0, count);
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
			return Mathf.Clamp(page, 0, Mathf.Max(0, mNumberOfPages - 1));
		}

		private void Refresh()
		{
			if (mDots != null)
			{
				// 쪽 수보다 많은 점은 숨긴다.
				for (int i = 0; i < mDots.Length; ++i)
				{
					bool used = i < mNumberOfPages;
					mDots[i].gameObject.SetActive(used);

					if (used)
					{
						mDots[i].color = (i == mCurrentPage) ? mCurrentColor : mOtherColor;
					}
				}
			}

			if (mText != null)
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
}
