/*
 * Drives the buttons on the end-of-match restart panel. Enabling the panel shows an interstitial
 * ad. Each button plays its click sound, waits 0.3 seconds, then acts. Play again resets
 * positions, scores and the match timer in place. Menu destroys the current car and swaps the
 * restart panel for the menu panel.
 */
using UnityEngine;
using System.Collections;

public class RestartPanelHandlerScript : MonoBehaviour {
	
	private ScoreHandlerScript objScoreHandler = new ScoreHandlerScript();
	public GameObject singlePlayer;
	public GameObject multiPlayer;
	public GameObject BgWin;
	public GameObject BgLose;
	
	void OnEnable()
	{
		// Runs each time the panel object becomes active, so the interstitial is requested
		// whenever the panel is shown.
		GameObject.Find("AddsManager").GetComponent<AddsManager>().ShowCBInterstial();
	}
	
	void OnClick()
	{
		

		if (gameObject.name == "MenuLbl")
		{
			GameObject.Find("AddsManager").GetComponent<AddsManager>().ShowAds();
			StartCoroutine(DelayForPlayButtonSound("MenuLbl"));
		}

        if (gameObject.name == "PlayAgainLbl")
        {
            StartCoroutine(DelayForPlayButtonSound("PlayAgainLbl"));
        }
    }

    IEnumerator DelayForPlayButtonSound(string gameObjectName)
    {
        gameObject.GetComponent<AudioSource>().enabled = true;
        gameObject.GetComponent<AudioSource>().Play();
        
        // The delay lets the click sound be heard before the audio source is disabled again and
        // the panels change.
        yield return new WaitForSeconds(0.3f);
        
        gameObject.GetComponent<AudioSource>().enabled = false;

        if (gameObjectName == "PlayAgainLbl")
        {
            objScoreHandler.ResetBallAndCarPosition();
            ScoreHandlerScript.ScoreAndProgressBarReset();

            GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().restartPanel.SetActive(false);
            // Setting progStatus lets ScoreHandlerScript.Update count down the refilled timer
            // again.
            ScoreHandlerScript.progStatus = true;
            StopCoroutine("DelayForPlayButtonSound");
        }

        if (gameObjectName == "MenuLbl")
        {
            if (MenuHandlerScript.whichGameObjClick == "SinglePlayer")
            {
                ScoreHandlerScript.ScoreAndProgressBarReset();
                singlePlayer.SetActive(false);
                Destroy(MenuHandlerScript.selectedCar.gameObject);

            }
            else if (MenuHandlerScript.whichGameObjClick == "MultiPlayer")
            {
                ScoreHandlerScript.ScoreAndProgressBarReset();
                multiPlayer.SetActive(false);
                Destroy(MenuHandlerScript.selectedCar.gameObject);
            }
            // The match stays in the loaded scene; only the car is destroyed and the panels are
            // swapped.
            GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().restartPanel.SetActive(false);
            GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().MenuPanel.SetActive(true);
            BumperBallGameTouchHandler.PlanePanel.SetActive(false);

            StopCoroutine("DelayForPlayButtonSound");
         }

        		
		
			
	}
	
}
