// Stand-in for Unity's UI system (UnityEngine.UI) and UnityEvents (UnityEngine.Events). Nothing is drawn:
// the controls hold their values and raise their events; the example does the EventSystem's part (clicks).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> mListeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => mListeners.Add(call);
		public void RemoveListener(UnityAction call) => mListeners.Remove(call);
		public void RemoveAllListeners() => mListeners.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in mListeners.ToArray()) call();
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => mListeners.Add(call);
		public void RemoveAllListeners() => mListeners.Clear();

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in mListeners.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color mColor = Color.white;

		public Color color { get { return mColor; } set { mColor = value; } }
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		[SerializeField] private string mText = string.Empty;
		[SerializeField] private int mFontSize = 24;

		public string text { get { return mText; } set { mText = value ?? string.Empty; } }

		// 글자 크기로 어림한 크기
		public float preferredWidth
		{
			get
			{
				// Estimates the width as the longest line's character count × font size × 0.6 (for
				// example, 10 characters at size 24 gives 144), and the height below as line count
				// × font size × 1.2, unlike Unity, which measures the text with its font.
				int longest = 0;
				foreach (string line in mText.Split('\n')) longest = Math.Max(longest, line.Length);
				return longest * mFontSize * 0.6f;
			}
		}

		public float preferredHeight => mText.Split('\n').Length * mFontSize * 1.2f;
	}

	public class Image : Graphic
	{
		[SerializeField] private Sprite mSprite;
		[SerializeField] private float mFillAmount = 1f;

		public Sprite sprite { get { return mSprite; } set { mSprite = value; } }
		public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

		public void SetNativeSize()
		{
			if (mSprite != null) rectTransform.sizeDelta = new Vector2(mSprite.rect.width, mSprite.rect.height);
		}
	}

	public class RawImage : Graphic
	{
		[SerializeField] private Texture mTexture;

		public Texture texture { get { return mTexture; } set { mTexture = value; } }

		public void SetNativeSize()
		{
			if (mTexture != null) rectTransform.sizeDelta = new Vector2(mTexture.width, mTexture.height);
		}
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool mInteractable = true;
		public bool interactable { get { return mInteractable; } set { mInteractable = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool mIsOn;
		[SerializeField] private ToggleGroup mGroup;

		public ToggleEvent onValueChanged { get; } = new ToggleEvent();
		public ToggleGroup group { get { return mGroup; } set { mGroup = value; } }

		public bool isOn
		{
			get { return mIsOn; }
			set
			{
				if (mIsOn == value) return;
				mIsOn = value;
				if (value && mGroup != null) mGroup.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		// 같은 묶음의 다른 토글을 끈다
		internal void NotifyToggleOn(Toggle on)
		{
			// Finds group members only among this object's children, unlike Unity, where each
			// toggle registers with its group wherever it sits in the hierarchy.
			foreach (Toggle t in GetComponentsInChildren<Toggle>(true))
			{
				if (t != on && t.group == this) t.isOn = false;
			}
		}
	}

#pragma warning disable CS0649 // the range comes from prefab values
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float mMinValue;
		[SerializeField] private float mMaxValue = 1f;
		[SerializeField] private bool mWholeNumbers;
		[SerializeField] private float mValue;

		public SliderEvent onValueChanged { get; } = new SliderEvent();

		public float value
		{
			get { return mValue; }
			set
			{
				float v = Mathf.Clamp(value, mMinValue, mMaxValue);
				if (mWholeNumbers) v = Mathf.RoundToInt(v);
				if (v == mValue) return;
				mValue = v;
				onValueChanged.Invoke(v);
			}
		}
	}

#pragma warning restore CS0649

	/// <summary>
	/// This class is empty, unlike Unity's ScrollRect, which scrolls a content rect and raises
	/// value-changed events.
	/// </summary>
	public class ScrollRect : UIBehaviour { }
}
