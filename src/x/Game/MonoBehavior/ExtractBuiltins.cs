/*
 * Unpacks the bundle archive shipped inside the app into the persistent data path, draws a
 * background and progress bar while it works, then destroys its own game object. Awake loads two
 * textures from Resources and starts DoExtract, which steps DoInitBuiltinAssets by hand and copies
 * each yielded Vector2 into m_progress for OnGUI. Extraction first deletes any old bundles folder
 * and quits if the folder is still there. It also records whether external bundles must be
 * downloaded and quits if free space is below 300.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using App.Native;
using global::Client.Platform;

/// <summary>
/// 资源提取工具，负责将游戏本体中内置的bundles.rar提取到设备的持久化目录,
///
/// This MonoBehavior (as well as its parent Gameobject) will be deleted after assets are ready
/// 专用于游戏引导加载的自绘功能，不依赖任何bundle资源，
/// 在游戏首次运行时负责提取并展示进度
/// </summary>
namespace x.Game.MonoBehavior
{
	class ExtractBuiltins : UnityEngine.MonoBehaviour
	{
		void Awake()
		{
			m_whiteTexture = Resources.Load<Texture2D>("white1x1");	// 1x1 of white
			m_BgTexture = Resources.Load<Texture2D>("jieyaheipingbeijing");
			StartCoroutine(DoExtract());
		}

		void OnGUI()
		{
			{
				int w = Screen.width;
				// The background is fitted to screen width at 16:9 and centered vertically. On a
				// 1920x1200 screen, h is 1080, y is 60, and the bar is 4 high, starting at 1136.
				int h = (int)(9 * w / 16.0f);
				int x = 0;
				int y = (Screen.height - h) / 2;
				float h2w = (float)h / Screen.height;

				// draw background logo
				UnityEngine.GUI.DrawTexture(new Rect(x, y, w, h), m_BgTexture);

				// draw progress bar
				UnityEngine.GUI.color = new Color(0.31f, 0.64f, 0.75f);
				int yBottom = h + y;
				int progressH = (int)(5 * h2w);
				// Width follows the y component; the final (0, 1) yield fills the whole screen
				// width.
				UnityEngine.GUI.DrawTexture(new Rect(0, yBottom - progressH, m_progress.y * Screen.width, progressH), m_whiteTexture);
			}
		}

		IEnumerator DoInitBuiltinAssets()
		{
			Vector2 progress = Vector2.zero;

			Debug.Log("InitBuiltinAssets...");

			string bundles = ":builtin/bundles.rar";
			string dest = Application.persistentDataPath;

			string localBundles = System.IO.Path.Combine(dest, "bundles");
			if (System.IO.Directory.Exists(localBundles))
				System.IO.Directory.Delete(localBundles, true);

			if (System.IO.Directory.Exists(localBundles) || System.IO.File.Exists(localBundles))
			{
				Application.Quit();
				yield return progress;
				yield break;
			}

			IntPtr f = NativeMethods.asset_open(bundles);
			int bundlesLen = NativeMethods.asset_getLength(f);
			NativeMethods.asset_close(f);
		
			// Archives with a length below 52428800 set the download flag to 1; all others set it
			// to 0.
			if(bundlesLen < 52428800) {
				PlayerPrefs.SetInt ("xml/NeedDownloadExternalBundles", 1);
			} else {
				PlayerPrefs.SetInt ("xml/NeedDownloadExternalBundles", 0);
			}

			Debug.Log("Extract builtin asset, from: " + bundles + ", to: " + dest);

			int freeDiskSpace = PlatformInfo.GetFreeSpace();
			Debug.Log("check free space: " + freeDiskSpace);
			if(freeDiskSpace < 300) {
				 PlatformInfo.ShowSystemAlert("NO_SPACE");
				 float maxWaitTime = 2.0f;
				 // Keeps yielding for about two seconds of unscaled time so frames run while the
				 // alert shows, then quits.
				 while(maxWaitTime>0) {
					 maxWaitTime -= Time.unscaledDeltaTime;
					 yield return progress;
				 }
				 Application.Quit();
				 yield break;
			}

			IntPtr arc = NativeMethods.arc_openAsset(bundles);
			NativeMethods.arc_extract(arc, dest);

			// Polls once per frame, exposing the current-file percent in x and the total percent
			// in y.
			while (NativeMethods.arc_isExtractDone(arc) == false)
			{
				progress.x = NativeMethods.arc_getCurrentFileExtractPercent(arc);
				progress.y = NativeMethods.arc_getTotalExtractPercent(arc);
				yield return progress;
			}

			NativeMethods.arc_close(arc);

			// These flags are written only after extraction finishes and the archive is closed.
			PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
			PlayerPrefs.SetString("xml/LocalBundlesVersion", PlatformInfo.GetMetadata("X_BUNDLE_VERSION"));
			progress = new Vector2(0, 1);
			yield return progress;
		}

		IEnumerator DoExtract()
		{
			IEnumerator task = DoInitBuiltinAssets();
			while (task.MoveNext())
			{
				// Every yield in DoInitBuiltinAssets is a Vector2, so the cast holds; the null
				// yield waits one frame.
				m_progress = (Vector2) task.Current;
				yield return null;
			}
			
			// destroy self
			UnityEngine.Object.Destroy(gameObject);
		}

		private Texture2D m_whiteTexture;
		private Texture2D m_BgTexture;
		private Vector2 m_progress = Vector2.zero;
	}

}
