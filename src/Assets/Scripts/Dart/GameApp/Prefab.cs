/*
 * Builds slash-joined paths under Resources from the folder and data-name constants, and loads or
 * instantiates the prefabs and textures found there. A stage background object's name records
 * which background it shows, so switching to the same one again does nothing.
 */
using UnityEngine;
using System;
using System.Text;
using Object = UnityEngine.Object;
using Dart.Utility;

namespace Dart.GameApp
{
	public static class Prefab
	{
		public		const char	cComma	= ',';
		public		const char	cNewLine	= '\n';
		
		/// <summary>
		/// Folder names joined by CombinePath; cStageDir also names the stage prefab inside its
		/// folder.
		/// </summary>
		public 		const string		cPrefabDir			= "Prefab";
		public 		const string		cTextureDir			= "Texture";
		public 		const string		cGameDataDir		= "GameData";
		public 		const string		cActorDir			= "Actor";
		public 		const string		cMapDir				= "Map";
		public 		const string		cIntroDir			= "Intro";
		public 		const string 		cFontDir			= "Font";
		public		const string		cPopupDir			= "Popup";
		public		const string		cStageDir			= "Stage";
		public		const string		cExtraDir			= "Extra";
		public		const string		cGameUiDir			= "GameUi";		
		
		public 		const string		cSpotInfo			= "SpotInfo";
		public 		const string		cStageInfo			= "StageInfo";
		public 		const string		cStageBgInfo		= "StageBgInfo";
		
		public 		const string		cZalronixTeamInfo 	= "ZalronixTeamInfo";
		
		public		static	string		CombinePath(params string[] values)
		{
			StringBuilder	builder		= new StringBuilder();
			
			// Every part except the last gets a "/" after it unless it already ends with "/" or
			// "\". Example: ("Prefab", "Actor", "Uto") gives "Prefab/Actor/Uto". With no parts at
			// all, indexing the last part throws IndexOutOfRangeException.
			for(int i=0; i<values.Length - 1; i++)
			{
				builder.Append(values[i]);
				
				if(values[i].EndsWith("/") || values[i].EndsWith("\\"))
				{
					continue;
				}
				
				builder.Append("/");
			}
			
			builder.Append(values[values.Length - 1]);
			
			return builder.ToString();
		}
		
		public		static	Object	LoadResource(params string[] values)
		{
			// Object.Instantiate throws when Resources.Load finds nothing at the path.
			return Object.Instantiate(Resources.Load(CombinePath(values)));
		}
		
		#region Actor
		public		static	ActorBehaviour	LoadActor(EActorType actor)
		{
			GameObject	obj 		= Object.Instantiate(Resources.Load(
				CombinePath(cPrefabDir, cActorDir, EActorTypeInfo.GetName(actor)))) as GameObject;
			
			return obj.GetComponent<ActorBehaviour>();
		}
		#endregion
		
		#region Stage		
		public		static	GameObject		LoadStageBackground()
		{
			GameObject	obj 		= Object.Instantiate(Resources.Load(
				CombinePath(cPrefabDir, cStageDir, cStageDir))) as GameObject;
			
			// "none" marks a background with no texture applied yet, so the first
			// ChangeStageBackground call loads one.
			obj.name 	= "none";
			
			return obj;
		}
		
		public		static	void			ChangeStageBackground(GameObject obj, EStageBackground type)
		{
			// Skips reloading when the object already shows this background.
			if(obj.name.Equals(EStageBackgroundInfo.GetName(type)) == true)
			{
				return;
			}
			
			string	tex = EStageBackgroundInfo.GetTextureName(type);			
			Texture	t 	= Resources.Load(CombinePath(cTextureDir, cStageDir, tex)) as Texture;
			
			// Setting sharedMaterial changes the material asset itself, so every renderer using it
			// shows the new texture.
			obj.GetComponent<Renderer>().sharedMaterial.mainTexture	= t;
			obj.name = EStageBackgroundInfo.GetName(type);
		}
		#endregion
	}
}
