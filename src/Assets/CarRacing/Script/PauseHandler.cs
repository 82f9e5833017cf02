/*
 * Handles clicks for the pause, resume and menu buttons; each button's object name picks the
 * branch. Pause and resume swap which controls are visible and set the global Time.timeScale to 0
 * or 1. The menu branch tears down the running match through static state on MenuHandlerScript and
 * ThemeSelection, then reloads the current scene.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour {
	
	public GameObject ResumeGame;
	public GameObject PauseGame;
	public GameObject ResumeBg;
	public GameObject manuBtn;
	public GameObject singlePlayer;
	public GameObject multiPlayer;
	public GameObject ManuPanel;
	public GameObject GroundParent;
	
	void OnClick(){
		
		if(gameObject.name=="PauseBtn"){
			Debug.Log("pause game");
			ResumeGame.SetActive(true);
			PauseGame.SetActive(false);
			ResumeBg.SetActive(true);
			manuBtn.SetActive(true);
			// Stopping time freezes physics and scaled-time updates until resume sets the scale
			// back to 1.
			Time.timeScale=0;
		}
		
		if(gameObject.name=="ResumeBtn")
		{
			ResumeGame.SetActive(false);
			ResumeBg.SetActive(false);
			PauseGame.SetActive(true);
			manuBtn.SetActive(false);
			Time.timeScale=1;
		}
		
		
		if(gameObject.name == "ManuBtn")
		{
			if (MenuHandlerScript.whichGameObjClick == "SinglePlayer") {
				ScoreHandlerScript.ScoreAndProgressBarReset ();
				singlePlayer.SetActive (false);
				Destroy (MenuHandlerScript.selectedCar.gameObject);
				Destroy (ThemeSelection.themePrefabInstanceObj.gameObject);
			} else if (MenuHandlerScript.whichGameObjClick == "MultiPlayer") {
				ScoreHandlerScript.ScoreAndProgressBarReset ();
				multiPlayer.SetActive (false);
				Destroy (MenuHandlerScript.selectedCar.gameObject);
				Destroy (ThemeSelection.themePrefabInstanceObj.gameObject);
			}
			
			GameObject.Find("AddsManager").GetComponent<AddsManager>().ShowAds();
			ManuPanel.SetActive(true);
			GroundParent.SetActive(false);
			ResumeGame.SetActive(false);
			ResumeBg.SetActive(false);
			PauseGame.SetActive(true);
			manuBtn.SetActive(false);
			// timeScale is global and survives the reload, so it is restored first or the fresh
			// scene would start frozen.
			Time.timeScale=1;
			Application.LoadLevel(Application.loadedLevelName);
			
		}
		
		
		
	}
}
