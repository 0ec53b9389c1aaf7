using UnityEngine;
using System.Collections;
using Facebook;

namespace MyCrossAdPlugin{
	public class GameConfigLoader : MonoBehaviour {
		/// <summary>
		/// Remote JSON that is deserialized into GameConfig; the host points it at its config server.
		/// </summary>
		public static string url= "https://config.example/com.solrovex.adventure.json";
		private static bool init= false;
		private static bool isDownloading= false;
		private static System.Action<GameConfig> onFinishCallback;

		public GameConfig gameConfig= null;

		public void LoadConfig(System.Action<GameConfig> onConfigLoaded) {
			// Only one successful download per stored flag; the flag persists in PlayerPrefs
			// across launches.
			if (!IsTodayConfigLoaded() && BPNetworkUtils.IsNetworkAvailable) {
				if (FB.IsLoggedIn) {
					BPAutoFacebook.Instance.InviteFriend((action, state, message) => {
						GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, string.Format("HomeInviteAtStart{0}{1}", state.ToString(), message));
					});
				}
				StartCoroutine(ELoadConfig((result) => {
					// The flag is set only on success, so a failed download is retried on the next
					// call.
					gameConfig= result;
					SetTodayConfigLoaded(true);
					if (onConfigLoaded != null) {
						onConfigLoaded(result);
					}
				}));
			}
		}

		public static void SetTodayConfigLoaded(bool loaded) {
			// The flag holds the day it was set on, so the next day downloads again.
			PlayerPrefs.SetInt("TodayFirstSetConfig", loaded? Today: 0);
		}

		public static bool IsTodayConfigLoaded() {
			return PlayerPrefs.GetInt("TodayFirstSetConfig", 0) == Today;
		}

		private static int Today {
			get { return (System.DateTime.Today - System.DateTime.MinValue).Days; }
		}

		private static GameConfigLoader mInstance= null;
		public static GameConfigLoader Instance {
			get {
				// Searches the scene on every access, and creates a persistent object if none
				// exists.
				mInstance  = FindObjectOfType(typeof (GameConfigLoader)) as GameConfigLoader;
				if (mInstance == null) {
					GameObject gcs = new GameObject("[GameConfigLoader]");
					DontDestroyOnLoad (gcs);
					mInstance  = gcs.AddComponent <GameConfigLoader>();
				}
				return mInstance;
			}
		}

		private static IEnumerator ELoadConfig(System.Action<GameConfig> onConfigLoaded) {
			// Waits only one frame while a download is in progress, then continues.
			if (isDownloading) {
				yield return null;
			}
			// Only the latest callback is kept; earlier callers are replaced.
			onFinishCallback= onConfigLoaded;
			// init stays true after the first request until it fails, so later calls in the same
			// run only swap the callback.
			if (!init) {
				init= true;
				Instance.DownloadConfig(url);
			}
			yield return null;
		}

		private void DownloadConfig(string configFileUrl) {
			isDownloading= true;
			StartCoroutine(BPNetworkUtils.DownloadTxt<GameConfig>(configFileUrl, (result) => {
				if (onFinishCallback != null) {
					onFinishCallback(result);
				}
				// The error path does not invoke the callback.
				isDownloading= false;
			}, (error) => {
				isDownloading= false;
				init= false;
				BPDebug.LogMessage(error);

			}));
		}
	}
}
