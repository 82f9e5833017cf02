// Stand-in for the game's ad service: no ad is shown, each call is only logged.
using UnityEngine;

public class AddsManager : MonoBehaviour
{
	public void ShowAds() { Debug.Log("AddsManager: ShowAds"); }
	public void ShowCBInterstial() { Debug.Log("AddsManager: ShowCBInterstial"); }
	public void HideAllAds() { Debug.Log("AddsManager: HideAllAds"); }
}
