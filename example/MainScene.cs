/*
 * Builds the scene by hanging every object under one root that stays inactive while it is filled.
 * Only the final SetActive(true) lets the engine run Awake and OnEnable across the tree, so no
 * script under the root starts on a half-built hierarchy. Build returns the AppLogic it added so
 * the caller can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp.Example
{
	/// <summary>
	/// The Unity player's part: builds in code the objects the main scene holds and nothing loads by path,
	/// then activates them so that AppLogic wakes first. The stand-in engine fills the rest (serialized fields, prefabs from Resources).
	/// </summary>
	public static class MainScene
	{
		/// <summary>
		/// Each name becomes a Button object with a child Text object.
		/// </summary>
		static readonly string[] cLobbyButtons =
		{
			"ButtonGameStart", "ButtonHeartAds", "ButtonMarket", "ButtonCharacter", "ButtonPlusHeart", "ButtonPlusDimon", "ButtonPlusCoin",
			"ButtonHeroInfo1", "ButtonHeroInfo2", "ButtonHeroInfo3", "ButtonHeroPositionChange1", "ButtonHeroPositionChange2", "ButtonRecord"
		};

		/// <summary>
		/// These get a Button only, with no Text child.
		/// </summary>
		static readonly string[] cLobbyUiButtons =
		{
			"ButtonSendHeart", "ButtonInviteFriend", "ButtonMessageBox", "ButtonManageEgg", "ButtonDimon", "ButtonCoin", "ButtonHeart", "ButtonSetting"
		};

		public static AppLogic Build()
		{
			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();

			GameObject root = new GameObject("AppLogic");
			root.SetActive(false);

			GameObject intro = Child(root, "IntroUi", typeof(Button));
			Child(intro, "GameStartButton", typeof(Button));

			GameObject lobby = Child(root, "LobbyUi");
			foreach (string name in cLobbyButtons) Child(Child(lobby, name, typeof(Button)), "Text", typeof(Text));
			// Creates ImageHeroFace1 to ImageHeroFace3, each a RawImage with a Text child.
			for (int i = 1; i <= 3; i++) Child(Child(lobby, "ImageHeroFace" + i, typeof(RawImage)), "Text", typeof(Text));
			Child(Child(lobby, "ImgPl"), "Text", typeof(Text));
			GameObject lobbyUi = Child(lobby, "LobbyUiPanel");
			foreach (string name in cLobbyUiButtons) Child(lobbyUi, name, typeof(Button));
			lobbyUi.AddComponent<LobbyUi>();

			// Instantiate adds a (Clone) suffix, hence the rename. Switched off here, the copy
			// stays hidden when the root is activated.
			GameObject gameUi = (GameObject)Object.Instantiate(Resources.Load("Prefab/GameUi/GameUi"), root.transform);
			gameUi.name = "GameUi";
			gameUi.SetActive(false);

			GameObject block = Child(root, "PopupBlock", typeof(Image));
			block.AddComponent<BoxCollider2D>().isTrigger = true;
			// Layer 5 is Unity's built-in UI layer.
			block.layer = 5;

			AppLogic app = root.AddComponent<AppLogic>();
			app.mZalronixTeamTextures = Blanks("face_");
			app.mZalronixTeamSkillTextures = Blanks("skill_");

			new GameObject("GoogleAdmobImpl").AddComponent<GoogleAdmobImpl>();
			root.SetActive(true);
			return app;
		}

		static GameObject Child(GameObject parent, string name, System.Type component = null)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			if (component != null) child.AddComponent(component);
			return child;
		}

		static Texture[] Blanks(string prefix)
		{
			Texture[] textures = new Texture[EActorTypeInfo.GetZalronixTeamCount()];
			// One blank texture per team member, indexed like EActorTypeInfo and named the prefix
			// plus that index's lower name.
			for (int i = 0; i < textures.Length; i++) textures[i] = new Texture2D { name = prefix + EActorTypeInfo.GetLowerName(i) };
			return textures;
		}
	}
}
