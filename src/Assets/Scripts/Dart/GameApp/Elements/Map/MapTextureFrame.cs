/*
 * A single map tile image. OnShow takes the texture for a map index from ObjectPool and names the
 * object after it. OnHide returns that texture to the pool and clears the tile. SetPosition moves
 * the tile. Awake caches the transform and RawImage, so it must run before these methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class MapTextureFrame : MonoBehaviour
    {
        /// <summary>
        /// 트랜스폼
        /// </summary>
        private RectTransform mTansform;
        /// <summary>
        /// 컴포넌트
        /// </summary>
        private RawImage mRawImage;
        /// <summary>
        /// 텍스추어 순번
        /// </summary>
        private int mIndex = -1;

        /// <summary>
        /// Tiles are renamed to this prefix plus their map index, e.g. tex_5.
        /// </summary>
        private const string cNamePrefix = "tex_";

        public void Awake()
        {
            mTansform = transform as RectTransform;
            mRawImage = GetComponent<RawImage>();
        }

        /// <summary>
        /// 순번리턴
        /// </summary>
        public int GetIndex()
        {
            return mIndex;
        }

        /// <summary>
        /// 보여질때
        /// </summary>
        public void OnShow(int mapIndex)
        {
            mIndex = mapIndex;
            mRawImage.texture = ObjectPool.Instance.GetMapTexture(mapIndex);
            gameObject.name = cNamePrefix + mapIndex;
        }

        /// <summary>
        /// 숨겨질때
        /// </summary>
        public void OnHide()
        {
            // The texture goes back under the index it was taken for, so OnHide must follow an
            // OnShow.
            ObjectPool.Instance.ReturnMapTexture(mIndex, mRawImage.texture);
            mRawImage.texture = null;
            // An index of -1 marks a tile that holds no texture.
            mIndex = -1;
        }

        /// <summary>
        /// 포지션을 지정한다.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            mTansform.anchoredPosition = new Vector2(x, y);
        }
    }
}
