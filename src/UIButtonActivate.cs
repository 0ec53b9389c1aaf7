using UnityEngine;

/// <summary>
/// When clicked or touched, activates the specified game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// NGUITools.SetActive is used instead of GameObject.SetActive so NGUI widgets under the target
	/// are handled too.
	/// </summary>
	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
