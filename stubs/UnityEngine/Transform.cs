// Stand-in for Unity's Transform and RectTransform (UnityEngine): parent, children, local and world position,
// rotation and scale, sibling order, Find. Every object carries a RectTransform here, so UI casts always work.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		private Vector3 mLocalPosition = Vector3.zero;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public Transform root => mParent == null ? this : mParent.root;
		public int childCount => mChildren.Count;
		public Transform GetChild(int index) => mChildren[index];

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
			return mParent == null ? local : mParent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = mParent == null ? p : mParent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition);
			return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 axis, float angle) { mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(Vector3 eulers) { mLocalRotation = mLocalRotation * Quaternion.Euler(eulers); }

		public void SetParent(Transform newParent) => SetParent(newParent, true);

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == mParent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool before = gameObject.activeInHierarchy;

			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = newParent;
			if (mParent != null) mParent.mChildren.Add(this);

			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = mParent == null ? Vector3.one : mParent.lossyScale;
				mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.HierarchyChanged(gameObject, before);
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in current.mChildren)
				{
					if (child.name == part) { found = child; break; }
				}
				if (found == null) return null;
				current = found;
			}
			return current;
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place in this stub; Unity would move it among the scene's
			// root objects instead.
			if (mParent == null) return;
			mParent.mChildren.Remove(this);
			mParent.mChildren.Insert(Mathf.Clamp(index, 0, mParent.mChildren.Count), this);
		}

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		/// <summary>
		/// Here this is just the local x and y. In Unity it is measured from the anchor reference
		/// point, so it matches localPosition only in some layouts.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
