/*
 * Data holders for cross-ad settings: the float, exit and more-ads switches, the float rotation
 * period in seconds, and each ad's texts and URLs.
 */
using UnityEngine;

namespace MyCrossAdPlugin{
	public class CrossAdsConfig  {
		public float changeAdsDuration;
		public bool enableFloatAd;
		public bool enableExitAd;
		public bool enableMoreAd;
		public AdsItem[] adsList;
	}

	public class AdsItem {
		public string adsTitle= "";
		public string adsDescription= "";
		public string floatAdsImageUrl= "";
		public string exitAdsImageUrl= "";
		public string adsIconUrl= "";
		public string adsUrl= "";
	}
}
