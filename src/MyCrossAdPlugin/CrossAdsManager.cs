/*
 * Drives three cross-promotion views from the downloaded config: a rotating float ad, a more-ads
 * list, and an exit ad shown instead of the plain quit popup. ShowFloatAds, ShowMoreAds and
 * ShowQuitGame check the switches, ad count and network, then call LoadAd with one view flag set.
 * Float and exit images rotate through adsList by indices that each download callback advances, so
 * the click handlers step back one with ShownIndex. isPopupShowed keeps the more-ads and exit
 * views from opening together, and their close handlers clear it.
 */
using UnityEngine;
using DG.Tweening;

namespace MyCrossAdPlugin{
	public class CrossAdsManager : MonoBehaviour {
		public UIGrid crossAdsGrid;
		public CrossAdsItem crossAdsItemPrefab;
		public UITexture adsIcon;
		public GameObject adsScroolView;
		public GameObject floatAds;
		public GameObject moreAd;
		public GameObject exitAd;
		public UITexture exitAdImg;
		public GameObject playExitAdButton;
		public GameObject quitPopup;
		public GameObject transparent;
		public GameObject LoadingInfo;
		public FloatAdPostion floatAdPos;

		private string adsUrl;
		private int floatAdIndex= 0;
		private int exitAdIndex= 0;
		private CrossAdsConfig crossAdsConfig;
		private bool isPopupShowed= false;
		private bool isFloatAdShowed= false;
		private TweenCallback moreAdExitCallback;

		private static CrossAdsManager mInstance = null;
		/// <summary>
		/// Prefers a manager already in the scene; failing that, it gets one from
		/// BPUtils.FindOrLoadResource by class name and keeps it across scene loads.
		/// </summary>
		public static CrossAdsManager Instance {
			get {
				if (mInstance == null) {
					mInstance  = FindObjectOfType(typeof (CrossAdsManager)) as CrossAdsManager;
					if (mInstance == null) {
						mInstance = BPUtils.FindOrLoadResource<CrossAdsManager>(typeof (CrossAdsManager).Name);
						DontDestroyOnLoad(mInstance.gameObject);
					}
				}
				return mInstance;
			}
		}

		/// <summary>
		/// Repeated calls while a popup is open do nothing. With the exit ad off, no ads, or
		/// offline, the plain quit popup shows instead.
		/// </summary>
		public void ShowQuitGame() {
			if (isPopupShowed) {
				return;
			}
			isPopupShowed= true;

			GameConfig gameConfig= GameConfigLoader.Instance.gameConfig;
			if (gameConfig != null && gameConfig.crossAdConfig.enableExitAd 
				&& gameConfig.crossAdConfig.adsList.Length > 0 
				&& BPNetworkUtils.IsNetworkAvailable) {
				GoogleAnalyticManager.Instance.ReportEvent(EventCategory.ExitAd, "Show");
				LoadAd(gameConfig.crossAdConfig, false, false, true);
			} else {
				quitPopup.SetActive(true);
				transparent.SetActive(true);
			}
		}

		/// <summary>
		/// When the list cannot open (switch off, no ads, offline or another popup open), the
		/// callback runs at once; otherwise OnMoreAdExit runs it when the list closes.
		/// </summary>
		public void ShowMoreAds(TweenCallback callback) {
			GameConfig gameConfig= GameConfigLoader.Instance.gameConfig;
			if (gameConfig != null && gameConfig.crossAdConfig.enableMoreAd
				&& gameConfig.crossAdConfig.adsList.Length > 0
				&& BPNetworkUtils.IsNetworkAvailable && !isPopupShowed) {
				moreAdExitCallback= callback;
				isPopupShowed= true;
				LoadAd(GameConfigLoader.Instance.gameConfig.crossAdConfig, false, true, false);
			} else if (callback != null) {
				callback();
			}
		}

		public void HideFloatAd() {
			// The method name is passed as a string, so it must stay equal to the one given to
			// InvokeRepeating in LoadAd.
			CancelInvoke("SequenceShowFloatAds");
			floatAds.SetActive(false);
			isFloatAdShowed= false;
		}

		/// <summary>
		/// Returns early when already shown or when a loaded config turns float ads off. The icon
		/// is placed at its corner before the first image loads.
		/// </summary>
		public void ShowFloatAds(FloatAdPos atPos) {
			if (isFloatAdShowed) {
				return;
			}
			GameConfig gameConfig= GameConfigLoader.Instance.gameConfig;
			if (gameConfig != null && !gameConfig.crossAdConfig.enableFloatAd) {
				return;
			}
			// The flag is set only when an ad loads, so a call made before the config arrives
			// does not block the one made after.
			if (BPNetworkUtils.IsNetworkAvailable && gameConfig != null && gameConfig.crossAdConfig.adsList.Length > 0) {
				isFloatAdShowed= true;
				GoogleAnalyticManager.Instance.ReportEvent(EventCategory.FloatAd, "Show");
				floatAdPos.SetFloadAdPos(atPos);
				LoadAd(gameConfig.crossAdConfig, true, false, false);
			}
		}

		private UITexture CloneTexture(Texture2D inTex) {
			Texture2D newtexColor = new Texture2D (inTex.width, inTex.height);
			
			Color[] colorData = inTex.GetPixels (0, 0, inTex.width, inTex.height);
			newtexColor.SetPixels (colorData);
			newtexColor.Apply ();
			
			UITexture tempImage = new UITexture();
			tempImage.mainTexture = newtexColor;
			return tempImage;
		}
		
		/// <summary>
		/// Shows the loading indicator and stores the config that the rotation and click handlers
		/// read. The float rotation ticks at once, then every changeAdsDuration seconds. The list
		/// is built immediately and hides the indicator. The exit view stays hidden until its image
		/// arrives.
		/// </summary>
		private void LoadAd(CrossAdsConfig result, bool showFloatAdsIcon, bool showAdsList, bool showExitAd) {
			LoadingInfo.SetActive(true);
			crossAdsConfig= result;
			if (showFloatAdsIcon) {
				InvokeRepeating("SequenceShowFloatAds", 0, result.changeAdsDuration);
			}
			if (showAdsList) {
				adsScroolView.SetActive(true);
				moreAd.SetActive(true);
				ShowCrossAdsList();
				LoadingInfo.SetActive(false);
				transparent.SetActive(true);
				GoogleAnalyticManager.Instance.ReportEvent(EventCategory.MoreAd, "Show");
			}
			if (showExitAd && result.adsList.Length > 0) {
				exitAd.SetActive(true);
				exitAdImg.gameObject.SetActive(false);
				transparent.SetActive(true);
				// On arrival the shown ad is reported, then exitAdIndex moves on, wrapping at the
				// end: with three ads, showing index 2 leaves it at 0, so the next quit shows ad
				// 0.
				StartCoroutine(BPNetworkUtils.DownloadImage(exitAdImg, result.adsList[exitAdIndex].exitAdsImageUrl, () => {
					exitAdImg.gameObject.SetActive(true);
					LoadingInfo.SetActive(false);
					BPDebug.LogMessage("DownloadedImage:" + exitAdIndex);
					GoogleAnalyticManager.Instance.ReportEvent(EventCategory.ExitAd, string.Format("{0}_Show", result.adsList[exitAdIndex].adsTitle));
					exitAdIndex++;
					if (exitAdIndex >= crossAdsConfig.adsList.Length) {
						exitAdIndex= 0;
					}
				}));
			}
		}

		public void OnExitAdClick() {
			// exitAdIndex already points past the ad on screen, so ShownIndex steps back to it.
			// Nothing happens before a config is stored.
			if (crossAdsConfig != null && exitAdIndex < crossAdsConfig.adsList.Length) {
				AdsItem shownAd= crossAdsConfig.adsList[ShownIndex(exitAdIndex)];
				GoogleAnalyticManager.Instance.ReportEvent(EventCategory.ExitAd, string.Format("{0}_Click", shownAd.adsTitle));
				Application.OpenURL(shownAd.adsUrl);
			}
		}

		/// <summary>
		/// Runs on each InvokeRepeating tick. It downloads the current float image into adsIcon,
		/// and once the image lands it shows the float view and advances floatAdIndex with
		/// wrap-around.
		/// </summary>
		private void SequenceShowFloatAds() {
			if (crossAdsConfig != null) {
				AdsItem adsItem= crossAdsConfig.adsList[floatAdIndex];
				StartCoroutine(BPNetworkUtils.DownloadImage(adsIcon, adsItem.floatAdsImageUrl, () => {
					floatAds.SetActive(true);
					LoadingInfo.SetActive(false);
					floatAdIndex++;
					if (floatAdIndex >= crossAdsConfig.adsList.Length) {
						floatAdIndex= 0;
					}
				}));
				adsUrl = adsItem.adsUrl;
			}
		}

		// The download callbacks advance an index past the ad they show, wrapping to 0.
		private int ShownIndex(int nextIndex) {
			// Adding Length before subtracting one keeps the value non-negative: with 4 ads, next
			// index 0 gives (0+4-1)%4 = 3, the last ad. The list must not be empty.
			return (nextIndex + crossAdsConfig.adsList.Length - 1) % crossAdsConfig.adsList.Length;
		}

		private void ShowCrossAdsList() {
			moreAd.SetActive(crossAdsConfig.adsList.Length > 0);

			// The items of an earlier opening go, so each ad is listed once.
			foreach (Transform oldItem in crossAdsGrid.transform) {
				Destroy(oldItem.gameObject);
			}
			for (int i= 0; i < crossAdsConfig.adsList.Length; i++) {
				var curAdsItem= crossAdsConfig.adsList[i];
				// Each row is named by its index and reset to unit scale after parenting. The
				// index given to SetAdapter is what OnClickAdsItem receives.
				CrossAdsItem crossAdsItem= Instantiate(crossAdsItemPrefab, Vector3.zero, Quaternion.identity) as CrossAdsItem;
				crossAdsItem.gameObject.name= i.ToString();
				crossAdsItem.transform.parent= crossAdsGrid.transform;
				crossAdsItem.SetAdapter(curAdsItem, OnClickAdsItem, i);
				crossAdsItem.transform.localScale= Vector3.one;
			}
			crossAdsGrid.repositionNow= true;
		}

		public void OnClickAdsItem(int index) {
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.MoreAd, string.Format("{0}_Click", crossAdsConfig.adsList[index].adsTitle));
			Application.OpenURL(crossAdsConfig.adsList[index].adsUrl);
		}

		public void OnQuitYesClick() {
			// Clearing the daily flag makes the next launch download the config again.
			GameConfigLoader.SetTodayConfigLoaded(false);
			Application.Quit();
		}

		/// <summary>
		/// Closes both the exit ad and the plain popup, since either may be open.
		/// </summary>
		public void OnQuitNoClick() {
			isPopupShowed= false;
			exitAd.SetActive(false);
			quitPopup.SetActive(false);
			transparent.SetActive(false);
		}

		public void OnClickFloatAds() {
			if (floatAdIndex < crossAdsConfig.adsList.Length) {
				AdsItem shownAd= crossAdsConfig.adsList[ShownIndex(floatAdIndex)];
				GoogleAnalyticManager.Instance.ReportEvent(EventCategory.FloatAd, string.Format("{0}_Click", shownAd.adsTitle));
				Application.OpenURL(shownAd.adsUrl);
			}
		}

		/// <summary>
		/// isPopupShowed is cleared before the stored callback runs, so that callback can open
		/// another popup.
		/// </summary>
		public void OnMoreAdExit() {
			isPopupShowed= false;
			if (moreAdExitCallback != null) {
				moreAdExitCallback();
			}
			moreAd.SetActive(false);
			transparent.SetActive(false);
		}
	}
}
