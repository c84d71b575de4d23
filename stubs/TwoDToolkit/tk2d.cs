// Stand-in for 2D Toolkit (tk2d): the sprite, sliced/tiled sprite and animator components the game's actors,
// effects and launcher use. Plain: it holds what is set and draws nothing; sprite ids are stable per name.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	static readonly Dictionary<string, int> cSpriteIds = new Dictionary<string, int>();

	[SerializeField] private Color mColor = Color.white;
	[SerializeField] private int mSpriteId;

	public Color color { get { return mColor; } set { mColor = value; } }
	public int spriteId { get { return mSpriteId; } set { mSpriteId = value; } }

	public int GetSpriteIdByName(string name)
	{
		if (!cSpriteIds.TryGetValue(name, out int id))
		{
			id = cSpriteIds.Count + 1;
			cSpriteIds.Add(name, id);
		}
		return id;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 mDimensions = new Vector2(64f, 64f);
	public Vector2 dimensions { get { return mDimensions; } set { mDimensions = value; } }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 mDimensions = new Vector2(64f, 64f);
	public Vector2 dimensions { get { return mDimensions; } set { mDimensions = value; } }
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public WrapMode wrapMode;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	private readonly Dictionary<string, tk2dSpriteAnimationClip> mClips = new Dictionary<string, tk2dSpriteAnimationClip>();

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (!mClips.TryGetValue(name, out tk2dSpriteAnimationClip clip))
		{
			clip = new tk2dSpriteAnimationClip();
			mClips.Add(name, clip);
		}
		return clip;
	}

	public void Play(tk2dSpriteAnimationClip clip) { }
}
