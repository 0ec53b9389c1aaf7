/*
 * Data shape of the remote config: the cross-ad settings plus integer, flag, float and ID string
 * fields with defaults.
 */
using UnityEngine;

namespace MyCrossAdPlugin{
	public class GameConfig  {
		public CrossAdsConfig crossAdConfig;
		
		public int maInFr= 10;
		public int maFrToSh= 50;
		public int maAuInFr = 100;

		public bool InFrByCuDi = true;
		public bool auInFrEn= true;
		public float InCyDaCo= 1.0f;
		public bool AInEn = true;
		public string AdmobIntertialId = string.Empty;

		public bool ABaE= true;
		public bool AGoPE= true;
		public string AdmobBannerId= string.Empty;
	}
}
