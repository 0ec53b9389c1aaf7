/*
 * Clears the daily config flag and, when online, loads the config, then shows the top-right float
 * ad and the more-ads list. Escape opens the quit flow.
 */
using UnityEngine;

namespace MyCrossAdPlugin{
	public class CrossAdsTest : MonoBehaviour {

		void Start () {
			GameConfigLoader.SetTodayConfigLoaded(false);
			if (BPNetworkUtils.IsNetworkAvailable) {
				GameConfigLoader.Instance.LoadConfig((GameConfig config) => {
					CrossAdsManager.Instance.ShowFloatAds(FloatAdPos.TOP_RIGHT);
					CrossAdsManager.Instance.ShowMoreAds(null);
				});
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				CrossAdsManager.Instance.ShowQuitGame();
			}
		}
	}
}
