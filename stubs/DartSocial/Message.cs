// Stand-in for the game's social server client (Dart.Social): that server can't be had here. The inbox is empty
// unless a test's own call puts a message in it (Send).
using System.Collections.Generic;
using UnityEngine;

namespace Dart.Social
{
	public enum EMessageItemType
	{
		Dimon,
		Coin,
		Heart
	}

	public class User
	{
		public string mName;
		private readonly Texture mPhoto;

		public User(string name)
		{
			mName = name;
			mPhoto = new Texture2D { name = name };
		}

		public Texture GetPhoto() => mPhoto;
	}

	public class Message
	{
		static readonly List<Message> cInbox = new List<Message>();

		public User mFrom;
		public EMessageItemType mItemType;
		public Sprite mMessageSprite;

		public Message(User from, EMessageItemType itemType)
		{
			mFrom = from;
			mItemType = itemType;
			mMessageSprite = new Sprite { name = itemType.ToString() };
		}

		public static List<Message> GetMessageList() => new List<Message>(cInbox);

		/// <summary>Test hook: a friend's message arrives in the inbox.</summary>
		public static void Send(Message message) => cInbox.Add(message);
	}
}
