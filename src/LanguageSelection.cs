/*
 * Fills the attached popup list with the names of the non-null language assets Localization holds
 * and selects the current language. It then writes each popup change back to
 * Localization.currentLanguage.
 */
using UnityEngine;

/// <summary>
/// Allows the user to select the specified language. Should be used together with a UIPopupList.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.instance != null)
		{
			if (Localization.instance.languages != null)
			{
				if (Localization.instance.languages.Length > 0)
				{
					mList.items.Clear();

					for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
					{
						TextAsset ta = Localization.instance.languages[i];
						if (ta != null) mList.items.Add(ta.name);
					}
					
					mList.value = Localization.instance.currentLanguage;
				}
			}
		}
		
		// The handler is attached even when the list was not filled, so a pick still reaches
		// Localization.
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange () { if (Localization.instance != null) Localization.instance.currentLanguage = UIPopupList.current.value; }
}
