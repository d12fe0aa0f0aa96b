/*
 * Plays background music and positional sound effects as Unity objects, and keeps raw volume
 * settings that are saved to PlayerPrefs and scaled only when applied to a source. Each effect
 * gets its own GameObject, tracked in seSources up to maxSeCount, with a predicate that drops the
 * entry and any cache handle once playback stops. Music uses one persistent bgmObject: PlayBgm
 * replaces it and fades the new track in on a coroutine, while FadeOutBgm fades and destroys
 * whichever object is current.
 */
using global::App.Tweening;
using App.Assets;
using AbstractModels;
using Handles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using x.Game.MonoBehavior;

namespace App.Sound
{
	public class SoundManager:ModelBase
	{
		private GameObject bgmObject;
		
		private float bgmVolume;
		private float seVolume;
		private int maxSeCount;
		private TaskRuntime.TaskHandle bgmTask;
		private List<AudioSource> seSources;
		private List<CacheHandle> seResources;
		
		public  void Init()
		{
			Debug.Log("Init SoundManager");
			SetBgmVolume(PlayerPrefs.GetFloat("xml/settings/bgm", 0.7f));
			SetSeVolume(PlayerPrefs.GetFloat("xml/settings/se", 0.7f));
		}
		
		public void DestroyBgm()
		{
			if(bgmObject != null)
			{
				UnityEngine.Object.DestroyImmediate(bgmObject);
				bgmObject = null;
			}
		}
		
		public  void SaveVolumes()
		{
			PlayerPrefs.SetFloat("xml/settings/bgm", GetBgmVolume());
			PlayerPrefs.SetFloat("xml/settings/se", GetSeVolume());
		}
		
		/// <summary>
		/// The effect cap is checked before loading, so no clip is fetched while all slots are
		/// taken. When the loader also hands back a cache handle, playback goes through
		/// PlaySoundResource, which disposes the handle after the sound ends; otherwise the bare
		/// clip is played.
		/// </summary>
		public  void PlaySoundEffect(string a, Vector3 b)
		{
			AudioClip c;
			CacheHandle d;
			if((seSources.Count >= maxSeCount))
			{
				return;
			}
			c = ResourceManager.GetInstance().LoadObjectOut<AudioClip>(string.Concat("SoundEffect/", a), out d);
			if(c == null)
			{
				return;
			}
			if(d == null)
			{
				PlayClipAt(c, b);
			}
			else
			{
				PlaySoundResource(d, b);
			}
		}
		
		public  void PlaySoundResource(CacheHandle a, Vector3 b)
		{
			// A volume under 0.001 counts as silent, so no object is created.
			if((seVolume < 0.001f))
			{
				return;
			}
			if((seSources.Count >= maxSeCount))
			{
				return;
			}
			GameObject c = new GameObject("se");
			c.transform.position = b;
			AudioSource src = c.AddComponent<AudioSource>();
			src.clip = a.GetValue() as AudioClip;
			src.volume = ScaleSeVolume(seVolume);
			src.rolloffMode = AudioRolloffMode.Linear;
			src.maxDistance = 50;
			src.minDistance = 25;
			src.dopplerLevel = 0;
			src.Play();
			seSources.Add(src);
			seResources.Add(a);
			AutoDestroyObject d = c.AddComponent<AutoDestroyObject>();
			// Returning true reports the sound as finished, but only after the source has been
			// removed from seSources and the handle disposed and removed from seResources, which
			// frees a slot under the cap.
			d.m_match = o =>
			{
				if(!src.isPlaying)
				{
					seSources.Remove(src);
					a.Dispose();
					seResources.Remove(a);
					return true;
				}
				return false;
			};
		}
		
		public  void PlayClipAt(AudioClip a, Vector3 b)
		{
			if((seVolume < 0.001f))
			{
				return;
			}
			if((seSources.Count >= maxSeCount))
			{
				return;
			}
			if((a == null))
			{
				return;
			}
			GameObject c = new GameObject("se");
			c.transform.position = b;
			AudioSource src = c.AddComponent<AudioSource>();
			src.clip = a;
			src.volume = ScaleSeVolume(seVolume);
			src.rolloffMode = AudioRolloffMode.Linear;
			src.maxDistance = 50;
			src.minDistance = 25;
			src.dopplerLevel = 0;
			src.Play();
			seSources.Add(src);
			AutoDestroyObject d = c.AddComponent<AutoDestroyObject>();
			d.m_match = o =>
			{
				if(!src.isPlaying)
				{
					seSources.Remove(src);
					return true;
				}
				return false;
			};
		}
		
		public  void FadeOutBgm(float a)
		{
			TaskRuntime.TaskManager.Instance().StartCoroutine(FadeOutBgmRoutine(a), 0u);
		}

		IEnumerator FadeOutBgmRoutine(float duration)
		{
			if(this.bgmObject == null)
			{
				yield break;
			}
			GameObject fadeObject = this.bgmObject;
			AudioSource bgmSource = fadeObject.GetComponent<AudioSource>();
			EaseTween tween = new EaseTween(bgmSource.volume, 0f, duration, EasingType.Default);
			float elapsed = 0f;
			// The loop ends once elapsed passes duration or the source is gone, so a source
			// destroyed elsewhere ends the fade without error.
			while(bgmSource != null && elapsed <= duration)
			{
				elapsed += Time.deltaTime;
				bgmSource.volume = tween.Evaluate(elapsed);
				yield return null;
			}
			// Destroys only the object that was fading, never a newer track started during the
			// fade.
			UnityEngine.Object.Destroy(fadeObject);
		}

		/// <summary>
		/// The old object is destroyed at once and the new one starts at volume 0, fading in over b
		/// seconds. The previous clip is unloaded only when it differs from the new one, so
		/// replaying the same track keeps its asset loaded.
		/// </summary>
		public  void PlayBgm(string a, float b)
		{
			AudioClip c = null;
			if(this.bgmTask != null)
			{
				TaskRuntime.TaskManager.Instance().StopTask(this.bgmTask, null);
				this.bgmTask = null;
			}
			if(this.bgmObject != null)
			{
				c = this.bgmObject.GetComponent<AudioSource>().clip;
				UnityEngine.Object.Destroy(this.bgmObject);
			}
			GameObject d = new GameObject("bgm");
			UnityEngine.Object.DontDestroyOnLoad(d);
			AudioSource e = d.AddComponent<AudioSource>();
			e.volume = 0;
			e.loop = true;
			e.dopplerLevel = 0;
			this.bgmObject = d;
			AudioClip f = ResourceManager.GetInstance().LoadObject<AudioClip>("BGM/" + a);
			e.clip = f;
			e.loop = true;
			TaskRuntime.TaskManager.Instance().StartCoroutine(this.FadeInBgmRoutine(e, b), 0u);
			if(c != f)
			{
				UnityEngine.Resources.UnloadAsset(c);
			}
		}
		
		IEnumerator FadeInBgmRoutine(AudioSource src, float duration)
		{
			src.Play();
			float startVolume = 0f;
			// The target is computed once at the start, so a SetBgmVolume call during the fade is
			// overwritten on the next frame; with the default setting of 0.7 the target is 0.49.
			float targetVolume = this.ScaleBgmVolume(this.GetBgmVolume());
			EaseTween tween = new EaseTween(startVolume, targetVolume, duration, EasingType.Default);
			float elapsed = 0f;
			while(elapsed < duration)
			{
				float volume = tween.Evaluate(elapsed);
				if(src == null)
				{
					break;
				}
				src.volume = volume;
				elapsed += Time.deltaTime;
				yield return null;
			}
			// After the fade the routine keeps running, placing the source 5 units in front of the
			// main camera each frame until the source is destroyed.
			while(src != null)
			{
				UnityEngine.Camera mainCamera = GameGlobals.GetInstance().GetCameraController().MainCamera;
				if(mainCamera != null)
				{
					src.transform.position = mainCamera.transform.position + mainCamera.transform.forward * 5f;
				}
				yield return null;
			}
		}
		
		/// <summary>
		/// Clamps the input to 0..1 and maps it onto 0..0.7, so 0.5 becomes 0.35 and 1.5 becomes
		/// 0.7; the SE version maps 0.5 to 0.4.
		/// </summary>
		private float ScaleBgmVolume(float a)
		{
			return Mathf.Lerp(0f, 0.7f, Mathf.Clamp01(a));
		}
		
		private float ScaleSeVolume(float a)
		{
			return Mathf.Lerp(0f, 0.8f, Mathf.Clamp01(a));
		}
		
		public  void SetBgmVolume(float a)
		{
			bgmVolume = a;
			float b = this.ScaleBgmVolume(a);
			if(this.bgmObject != null)
			{
				AudioSource c = this.bgmObject.GetComponent<AudioSource>();
				c.volume = b;
			}
		}
		
		public  float GetBgmVolume()
		{
			return bgmVolume;
		}
		
		/// <summary>
		/// Only effects started later use this value; playing effects keep their volume.
		/// </summary>
		public  void SetSeVolume(float a)
		{
			seVolume = a;
		}
		
		public  float GetSeVolume()
		{
			return seVolume;
		}
		
		/// <summary>
		/// Sets only the global listener volume and leaves the stored BGM and SE settings
		/// untouched.
		/// </summary>
		public  bool Mute
		{
			set
			{
				if(value)
				{
					AudioListener.volume = 0f;
				}
				else
				{
					AudioListener.volume = 1f;
				}
			}
		}

		public SoundManager()
		{
			this.maxSeCount = 32;
			this.seSources = new List<AudioSource>();
			this.seResources = new List<CacheHandle>();
		}
	}
}
