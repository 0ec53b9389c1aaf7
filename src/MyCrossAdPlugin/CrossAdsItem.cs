/*
 * One row of the more-ads list: SetAdapter fills its labels, starts the icon download and keeps
 * its list index, which OnButtonClick passes back to the given delegate.
 */
using UnityEngine;

namespace MyCrossAdPlugin{
	public class CrossAdsItem : MonoBehaviour {
		public UITexture icon;
		public UILabel title;
		public UILabel description;

		private OnItemClick onClickDel;
		private int index;

		public void SetAdapter(AdsItem adsItem, OnItemClick onClickDel, int index){
			this.onClickDel= onClickDel;
			title.text= adsItem.adsTitle;
			description.text= adsItem.adsDescription;
			this.index= index;
			StartCoroutine(BPNetworkUtils.DownloadImage(icon, adsItem.adsIconUrl, () => {
				
			}));
		}

		public void OnButtonClick() {
			if (onClickDel != null) {
				onClickDel(index); 
			}
		}
	}
}
