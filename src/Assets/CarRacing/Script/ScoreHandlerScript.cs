/*
 * Runs a timed match between two sides. A ball collision with a goal object raises the opposite
 * side's score, resets the ball and cars, and updates the score labels. Update drains a shared
 * timer into a progress bar. Scores, timer and the running flag are static, so the pause and
 * restart handlers can reset and restart them. When the bar empties, the scores are compared to
 * show the win, lose or draw background, and the opponent's collider is switched off until play
 * resumes.
 */
using UnityEngine;

public class ScoreHandlerScript : MonoBehaviour {

    /// <summary>
    /// Set by OnCollisionEnter, then consumed and cleared by CountGoal.
    /// </summary>
    bool rightGoalStatus;
    bool leftGoalStatus;
	
	public static int scoreRightInc;
	public static int scoreleftInc;
	/// <summary>
	/// True while the match clock is running; Update counts down only while it is set.
	/// </summary>
	public static bool progStatus=false;
	public UISlider progressBar;
	private float timerSpeed=0.01f;
	public AudioClip audnceclip;
	
	/// <summary>
	/// Full match length in timer units. Update drains timerSpeed * maxTime, which is 2 units per
	/// second, so a full bar lasts 100 seconds.
	/// </summary>
	public static float maxTime=200;
	public static float remainingTime;
    public static bool GoalStatusCheck;
	
	void Start () {
		// Themes 4 and 5 also schedule a position reset 0.2 seconds after start.
		if(PlayerPrefs.GetInt("ThemeSelectedMsg",1)==4)
			{
				Invoke("ResetBallAndCarPosition",0.2f);
				Debug.Log("SelectedTheme "+PlayerPrefs.GetInt("ThemeSelectedMsg",1));
			}
		if(PlayerPrefs.GetInt("ThemeSelectedMsg",1)==5)
			{
				Invoke("ResetBallAndCarPosition",0.2f);
				Debug.Log("SelectedTheme "+PlayerPrefs.GetInt("ThemeSelectedMsg",1));
			}
		ScoreAndProgressBarReset();
	}
	
	
	void OnCollisionEnter(Collision collision)
    {
        // Hitting a goal freezes the ball in place until ResetBallAndCarPosition replaces the
        // constraints.
        if (collision.gameObject.name == "GoalLeft")
        {
            leftGoalStatus = true;
            transform.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
            CountGoal();


        }
        else if (collision.gameObject.name == "GoalRight")
        {
            rightGoalStatus = true;
            transform.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
            CountGoal();

        }

		// A goal plays the crowd clip from the ball and silences the camera's audio source; any
		// other collision turns the camera's audio back on.
		if(collision.gameObject.name == "GoalRight" || collision.gameObject.name == "GoalLeft")
		{
			GameObject.Find("BallSphere").GetComponent<AudioSource>().enabled =true;
			GameObject.Find("BallSphere").GetComponent<AudioSource>().PlayOneShot(audnceclip);
			GameObject.Find("Camera").GetComponent<AudioSource>().enabled =false;
		}
		else{

			GameObject.Find("Camera").GetComponent<AudioSource>().enabled =true;
		}
    }

	
	public void BallAndCarSinglePlayer(){
		MenuHandlerScript.selectedCar.rigidbody.velocity=Vector3.zero;
		// Fixed spawn points in the parent's local space. The opponent's velocity and spin are
		// cleared so it carries no momentum into the next kick-off.
		MenuHandlerScript.selectedCar.transform.localPosition = new Vector3 (162, 200, 990);

         GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().Car2OponentSP.rigidbody.velocity = Vector3.zero;
        GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().Car2OponentSP.transform.localPosition = new Vector3(-157, 31, 950);
		
        GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().Car2OponentSP.rigidbody.velocity = Vector3.zero;
        GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().Car2OponentSP.rigidbody.angularVelocity = Vector3.zero;
	}
	
	public void BallAndCarMultiPlayer(){
		MenuHandlerScript.selectedCar.rigidbody.velocity=Vector3.zero;
		MenuHandlerScript.selectedCar.transform.localPosition = new Vector3 (162, 41, 970);
		
		GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().Car2MP.rigidbody.velocity=Vector3.zero;
		GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().Car2MP.transform.localPosition =new Vector3(-170, 100, 970);
	}

	public void ResetBallAndCarPosition()
	{  
		GameObject.Find("BallSphere").transform.localPosition =new Vector3(0,21,900);
		// Assigning FreezePositionY replaces the FreezePosition set on a goal, so the ball can
		// move in X and Z again; the small force then restarts it.
		GameObject.Find("BallSphere").transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;

		GameObject.Find("BallSphere").rigidbody.AddForce(1,21,20);

		// whichGameObjClick picks which car pair is reset; any other value moves only the ball.
		if(MenuHandlerScript.whichGameObjClick=="MultiPlayer")
         BallAndCarMultiPlayer();
        else if (MenuHandlerScript.whichGameObjClick == "SinglePlayer")
            BallAndCarSinglePlayer();	
	}

	/// <summary>
	/// Static, so menu and restart code can call it without an instance. It refills the timer but
	/// leaves progStatus unchanged.
	/// </summary>
	public static void ScoreAndProgressBarReset(){
		scoreRightInc=0;
		scoreleftInc=0;
		
		GameObject.Find("RightSideScore").GetComponent<UILabel>().text=scoreRightInc.ToString();
		GameObject.Find("LeftSideScore").GetComponent<UILabel>().text=scoreleftInc.ToString();
		remainingTime = maxTime;
	}
	
	void DelayForCarReset()
	{
        CancelInvoke("DelayForCarReset");
        GoalStatusCheck = false;
	}

    void CountGoal()
    {
        GoalStatusCheck = true;
        // GoalStatusCheck stays true only until this zero-delay Invoke runs.
        Invoke("DelayForCarReset", 0f);
        if (leftGoalStatus == true)
        {
            leftGoalStatus = false;
			Invoke("ResetBallAndCarPosition", 0.01f);
			// A ball in GoalLeft scores for the right side. The opponent's NavMeshAgent speed is
			// set to 0.3 at exactly 2 goals and to 0.4 from 4 goals on; at 3 goals it keeps 0.3.
			scoreRightInc++;
			GameObject.Find("RightSideScore").GetComponent<UILabel>().text = scoreRightInc.ToString();
			if (scoreRightInc == 2) {
				GameObject.Find ("Camera").GetComponent<BumperBallGameTouchHandler> ().Car2OponentSP.GetComponent<NavMeshAgent> ().speed = 0.3f;
			} else if (scoreRightInc > 3) {
				GameObject.Find ("Camera").GetComponent<BumperBallGameTouchHandler> ().Car2OponentSP.GetComponent<NavMeshAgent> ().speed = 0.4f;
			}
		
		}
        if (rightGoalStatus == true)
        {
            rightGoalStatus = false;
            Invoke("ResetBallAndCarPosition", 0.01f);
            // A ball in GoalRight scores for the left side, and the opponent's speed is not
            // touched.
            scoreleftInc++;
			GameObject.Find("LeftSideScore").GetComponent<UILabel>().text = scoreleftInc.ToString();
		}
    }
	
	void Update()
	{


        if (progStatus == true)
        {
			// Example: with maxTime 200 and timerSpeed 0.01, a 0.5 second frame removes 0.01 * 0.5
			// * 200 = 1 unit, so the bar falls by 0.005.
			remainingTime -= timerSpeed * Time.deltaTime * maxTime;
            progressBar.sliderValue = remainingTime / maxTime;

            // The end-of-match branch runs only when the slider reports exactly 0.
            if (progressBar.sliderValue == 0)
            {
                progStatus = false;
				remainingTime=maxTime;
                // If the left side is ahead, BgLose shows; if the right side is ahead, BgWin
                // shows; a tie shows BgDraw. Each case also resets positions and disables the
                // opponent's collider.
                if (scoreleftInc > scoreRightInc)
                {
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().restartPanel.SetActive(true);
                    
                    ResetBallAndCarPosition();
                    
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgWin.SetActive(false);
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgLose.SetActive(true);
                    
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgDraw.SetActive(false);
					if (GameObject.Find ("Car2OponentSP") != null)
						GameObject.Find ("Car2OponentSP").GetComponent<BoxCollider> ().enabled = false;
                }
                else if (scoreleftInc < scoreRightInc)
                {
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().restartPanel.SetActive(true);
                    
                    ResetBallAndCarPosition();
                    
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgWin.SetActive(true);
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgLose.SetActive(false);
                    
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgDraw.SetActive(false);
					if (GameObject.Find ("Car2OponentSP") != null)
						GameObject.Find ("Car2OponentSP").GetComponent<BoxCollider> ().enabled = false;
                }
                else if (scoreleftInc == scoreRightInc)
                {
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().restartPanel.SetActive(true);
                    
                    ResetBallAndCarPosition();
                    
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgDraw.SetActive(true);
                    
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgWin.SetActive(false);
                    GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().BgLose.SetActive(false);
					if (GameObject.Find ("Car2OponentSP") != null)
						GameObject.Find ("Car2OponentSP").GetComponent<BoxCollider> ().enabled = false;
                }

				
            }
			else if(GameObject.Find("Car2OponentSP") != null)
            {
                // While the clock runs, the opponent's collider is re-enabled each frame, undoing
                // the end-of-match disable.
                GameObject.Find("Car2OponentSP").GetComponent<BoxCollider>().enabled = true;
            }
        }
		
	}
}
