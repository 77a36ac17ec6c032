/*
 * Plays music, one-shot sounds and one looping sound through three AudioSources on a single
 * persistent object created by GetInstance. PlayMusic leaves a clip that is already current (by
 * name) alone; otherwise it fades out over 0.8 seconds or switches at once. The async variants
 * first load the clip from Resources in a coroutine. Mute applies to all three sources together,
 * and the preload helpers load clips without playing them.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;


public class SoundManager : MonoBehaviour
{
	public AudioSource musicsAudioSource = null;
	public AudioSource soundsAudioSource = null;
	public AudioSource soundsLoopsAudioSource = null;

	/// <summary>
	/// Name of the last clip PlayMusic started; a request for the same name skips the restart.
	/// </summary>
	private string actualMusicAudioClipName;
	private static  SoundManager	instance;
	private static  GameObject    container;

	public bool isMute = false;

	public float volume = 1;
	/// <summary>
	/// On first use, or after the instance is destroyed, builds the host, adds this component and
	/// its three sources, and sets each source to not play on awake, with linear rolloff.
	/// </summary>
	public static SoundManager GetInstance(){
		if( !instance ){
			container = new GameObject();
			container.name = "SoundManager";
			instance = container.AddComponent(typeof(SoundManager) ) as SoundManager;

			instance.musicsAudioSource = container.AddComponent(typeof(AudioSource)) as AudioSource;
			instance.soundsAudioSource = container.AddComponent(typeof(AudioSource)) as AudioSource;
			instance.soundsLoopsAudioSource = container.AddComponent(typeof(AudioSource)) as AudioSource;

			instance.musicsAudioSource.playOnAwake = false;
			instance.musicsAudioSource.rolloffMode = AudioRolloffMode.Linear;
			instance.soundsAudioSource.playOnAwake = false;
			instance.soundsAudioSource.rolloffMode = AudioRolloffMode.Linear;
			instance.soundsLoopsAudioSource.playOnAwake = false;
			instance.soundsLoopsAudioSource.rolloffMode = AudioRolloffMode.Linear;
			
			instance.initData();
		}		
		return instance;
	}

	void Awake() {
		DontDestroyOnLoad(this);
	}
	void initData(){
		
	}
	


	/// <summary>
	/// Pitch and volume belong to the shared source, so setting them also affects one-shots already
	/// playing on it.
	/// </summary>
	public void PlaySound(AudioClip audioClip, float volume = 1 , float pitch = 1){
		this.soundsAudioSource.pitch = pitch;
		this.soundsAudioSource.PlayOneShot(audioClip);
		
		this.soundsAudioSource.volume = volume;
	}

	public void PlaySoundLoop(AudioClip audioClip, float volume = 1){
		this.soundsLoopsAudioSource.loop = true;
		this.soundsLoopsAudioSource.clip =  audioClip;
		this.soundsLoopsAudioSource.Play();
		
		this.soundsLoopsAudioSource.volume = volume;
	}
	public void StopSoundLoop(){
		this.soundsLoopsAudioSource.Stop();
	}
	/// <summary>
	/// Stops only the one-shot source; the music and the loop keep playing.
	/// </summary>
	public void stopAllSounds(){
		this.soundsAudioSource.Stop();
	}

	
	public void PlayMusic(AudioClip audioClip , float volume = 1 , bool isLoop = true , bool withFadeout = true , float position = 0){
		// For the same clip name, only the volume changes; playback is not restarted.
		if(this.actualMusicAudioClipName == audioClip.name){
			this.musicsAudioSource.volume = volume;
			return;
		}
		if(withFadeout){
			
			// The tween's getter returns a constant 1, so the fade always runs from volume 1 to 0
			// over 0.8 seconds, even if the music was quieter. The completion callback then starts
			// the new clip at the requested volume.
			DOTween.To(()=> 1 , vol => this.musicsAudioSource.volume = vol , 0 , 0.8f).OnComplete( 
				() =>{
					this.musicsAudioSource.loop = isLoop;
					this.musicsAudioSource.clip =  audioClip;
					this.actualMusicAudioClipName = audioClip.name;
					this.musicsAudioSource.pitch = 1;
					this.musicsAudioSource.Play();	
					// Time is set after Play, so playback starts at the given position in seconds.
					this.musicsAudioSource.time = position;
					this.musicsAudioSource.volume = volume;
					
				}
			);
		}else{
			this.musicsAudioSource.loop = isLoop;
			this.musicsAudioSource.clip =  audioClip;
			this.actualMusicAudioClipName = audioClip.name;
			this.musicsAudioSource.pitch = 1;
			this.musicsAudioSource.Play();
			this.musicsAudioSource.time = position;
			this.musicsAudioSource.volume = volume;
		}
	}

	public void PlayMusicAsyncRandom(string[] srcResources , float volume = 1 , bool isLoop = true , bool withFadeout = true){
		
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// picked. An empty array leaves no valid index.
		string src = srcResources[UnityEngine.Random.Range(0, srcResources.Length)];
		
		
		StartCoroutine(this.loadAudioResourceAsync(src , volume , isLoop , withFadeout));
	}
	public void PlayMusicAsync(string srcResources , float volume = 1 , bool isLoop = true , bool withFadeout = true , float position = 0, System.Action<bool> callbackOnLoad = null){
		
		
		StartCoroutine(this.loadAudioResourceAsync(srcResources , volume , isLoop , withFadeout , position , callbackOnLoad));
	}
	
	/// <summary>
	/// The path must load an AudioClip, because PlayMusic reads the clip's name. The callback fires
	/// about 0.1 seconds after PlayMusic is called. With a fade, the new clip has not started by
	/// then, since it waits for the 0.8 second tween.
	/// </summary>
	IEnumerator loadAudioResourceAsync(string srcResources , float volume = 1 , bool isLoop = true , bool withFadeout = true , float position = 0 , System.Action<bool> callbackOnLoad = null){
		
		ResourceRequest request = Resources.LoadAsync<AudioClip>(srcResources);
		yield return request;

		
		yield return new WaitForSeconds(0.01f);
		PlayMusic((AudioClip)request.asset , volume ,  isLoop , withFadeout , position);
		yield return new WaitForSeconds(0.1f);
		
		if(callbackOnLoad != null){
			callbackOnLoad(true);
		}

	}
	

	/// <summary>
	/// isMute mirrors the three sources' mute flags; mute and unmute always set all four together.
	/// </summary>
	public void mute(){
		this.isMute = true;
		this.musicsAudioSource.mute = true;
		this.soundsAudioSource.mute = true;
		this.soundsLoopsAudioSource.mute = true;
	}
	public void unmute(){
		this.isMute = false;
		this.musicsAudioSource.mute = false;
		this.soundsAudioSource.mute = false;
		this.soundsLoopsAudioSource.mute = false;
	}


	public void onlyLoadInCacheAudios(string[] arrayAudiosNames , System.Action<bool> callbackOnCompleteLoad = null){
		StartCoroutine(this.loadAsyncAudiosInCacheLooper(arrayAudiosNames , 0 , callbackOnCompleteLoad));
	}
	
	/// <summary>
	/// Loads one clip, then starts a new coroutine for the next index. With three names, pos goes
	/// 0, 1, 2, and the callback fires after index 2. The array must not be empty, because index 0
	/// is read first.
	/// </summary>
	IEnumerator loadAsyncAudiosInCacheLooper(string[] arrayAudiosNames , int pos , System.Action<bool> callbackOnCompleteLoad = null){
		
		ResourceRequest request = Resources.LoadAsync<AudioClip>(arrayAudiosNames[pos]);
		yield return request;
		if((pos++) < arrayAudiosNames.Length-1){
			StartCoroutine(this.loadAsyncAudiosInCacheLooper(arrayAudiosNames , pos++ , callbackOnCompleteLoad));
		}else{
			if(callbackOnCompleteLoad != null){
				callbackOnCompleteLoad(true);
			}
		}
	}
	/// <summary>
	/// Loads the clips one after another in a single coroutine. An empty array calls back at once.
	/// </summary>
	IEnumerator loadAsyncAudiosInCache(string[] arrayAudiosNames , System.Action<bool> callbackOnCompleteLoad = null){
		foreach(string srcResources in arrayAudiosNames){
			ResourceRequest request = Resources.LoadAsync<AudioClip>(srcResources);
			yield return request;
			
		}
		
		if(callbackOnCompleteLoad != null){
			callbackOnCompleteLoad(true);
		}
	}


}
