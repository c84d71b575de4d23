namespace Dart.Utility
{
	using UnityEngine;
	
	/// <summary>
	/// 배경 음악과 효과음을 재생한다.
	/// 소리는 owner의 GameObject에 붙인 AudioSource 두 개(음악용, 효과음용)로 낸다.
	/// </summary>
	public class AudioPlayer
	{
		// #. Static Field
		private		const		string							cSoundFolder		= "Sound/";
		/// <summary>
		/// Set only by InitAudioPlayer. Instance is null before that, and a second call replaces it
		/// with sources on the new owner.
		/// </summary>
		private		static		AudioPlayer						sInstance;
		
		// #. Instance Field
		private		readonly	AudioSource						mMusicSource;		// 배경 음악 (반복 재생)
		private		readonly	AudioSource						mSoundSource;		// 효과음
		
		private		EMusicType									mMusicType			= EMusicType.M01;
		private		bool										mPlayingGameMusic;	// 지금 틀어 둔 음악이 게임 음악인가
		private		bool										mMusicOn			= true;
		private		bool										mSoundOn			= true;
		
		
		// #. Static Property
		public		static		AudioPlayer						Instance
		{
			get { return sInstance; }
		}
		
		
		/// <summary>
		/// Adds two AudioSources to the owner: looping music and non-looping effects.
		/// </summary>
		private AudioPlayer(MonoBehaviour owner)
		{
			GameObject	go			= owner.gameObject;
			
			mMusicSource			= go.AddComponent<AudioSource>();
			mMusicSource.loop		= true;
			
			mSoundSource			= go.AddComponent<AudioSource>();
			mSoundSource.loop		= false;
		}
		
		public static void	InitAudioPlayer(MonoBehaviour owner)
		{
			sInstance	= new AudioPlayer(owner);
		}
		
		
		#region Music
		
		/// <summary>
		/// 배경 음악을 튼다. 같은 음악이 나오고 있으면 처음부터 다시 틀지 않는다.
		/// </summary>
		public void		PlayMusic(EAudioMusic music)
		{
			// Plain music clears the flag, so ChangeMusicType will not replace it.
			mPlayingGameMusic	= false;
			StartMusic(music.ToString(), false);
		}
		
		/// <summary>
		/// 지금 고른 종류(M01, M02)의 게임 음악을 처음부터 다시 튼다.
		/// </summary>
		public void		ReplayGameMusic()
		{
			mPlayingGameMusic	= true;
			StartMusic(mMusicType.ToString(), true);
		}
		
		/// <summary>
		/// 게임 음악의 종류를 바꾼다. 게임 음악이 나오고 있으면 바로 바꿔 튼다.
		/// </summary>
		public void		ChangeMusicType(EMusicType type)
		{
			// The same type is ignored, so the current track does not restart.
			if (mMusicType == type)
			{
				return;
			}
			
			mMusicType	= type;
			
			if (mPlayingGameMusic)
			{
				StartMusic(mMusicType.ToString(), true);
			}
		}
		
		/// <summary>
		/// 음악을 켜고 끈다. 끄면 멈추고, 다시 켜면 마지막으로 틀어 둔 음악을 다시 튼다.
		/// </summary>
		public void		MusicOnOff(bool on)
		{
			mMusicOn			= on;
			// Mute and Stop together. Turning music back on plays the kept clip from the start.
			mMusicSource.mute	= !on;
			
			if (!on)
			{
				mMusicSource.Stop();
			}
			else if (mMusicSource.clip != null && !mMusicSource.isPlaying)
			{
				mMusicSource.Play();
			}
		}
		
		private void	StartMusic(string name, bool restart)
		{
			AudioClip	clip	= LoadClip(name);
			
			// Unless restart is true, the same clip already playing is left as it is.
			if (!restart && mMusicSource.clip == clip && mMusicSource.isPlaying)
			{
				return;
			}
			
			// 음악이 꺼져 있어도 무엇을 틀지는 기억해 둔다. (켜질 때 튼다)
			mMusicSource.Stop();
			mMusicSource.clip	= clip;
			
			// A missing clip leaves the music silent without an error.
			if (mMusicOn && clip != null)
			{
				mMusicSource.Play();
			}
		}
		
		#endregion Music
		
		
		#region Sound
		
		public void		PlaySound(EAudioSound sound)
		{
			// When sound is off, no clip is loaded or played.
			if (!mSoundOn)
			{
				return;
			}
			
			AudioClip	clip	= LoadClip(sound.ToString());
			
			if (clip != null)
			{
				mSoundSource.PlayOneShot(clip);
			}
		}
		
		/// <summary>
		/// 효과음을 켜고 끈다. 끄면 나고 있던 효과음도 멈춘다.
		/// </summary>
		public void		SoundOnOff(bool on)
		{
			mSoundOn			= on;
			mSoundSource.mute	= !on;
			
			if (!on)
			{
				// Stop also cuts effects already started with PlayOneShot.
				mSoundSource.Stop();
			}
		}
		
		#endregion Sound
		
		
		// Resources/Sound/<name> (Resources가 읽은 것을 기억해 둔다)
		private AudioClip	LoadClip(string name)
		{
			// The path is "Sound/" plus the enum name under a Resources folder. A missing file
			// gives null.
			return Resources.Load<AudioClip>(cSoundFolder + name);
		}
	}
}
