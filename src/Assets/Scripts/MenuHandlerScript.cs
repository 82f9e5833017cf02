using System;
using UnityEngine;
using System.Collections;
using SgLib;




/// <summary>
/// One script serves many menu buttons. Each object's name picks its action in OnClick, and static
/// fields pass results to BumperBallGameTouchHandler and CarSelectArrowHandler.
/// </summary>
public class MenuHandlerScript : MonoBehaviour 
{


    /// <summary>
    /// Set when a game mode starts; the touch handler loads the theme and clears it.
    /// </summary>
    public static bool menuClickStatus;           // this variable use for menu status 
    public static string whichGameObjClick = string.Empty;  // this variable use for which game object is click and give string value
    public GameObject singlePlayer;                 // this use for singlePlayer game objcet 
    public GameObject multiPlayer;                  // this use for multiPlayer game objcet 
    public GameObject ChoseCarPanel;                // this use for ChoseCarPanel game objcet 
    public GameObject ChoseThemePanel;              // this use for ChoseThemePanel game objcet 
    private GameObject carTypeInstanceObj ;         // this use for carTypeInstanceObj game objcet   
    public Transform carParentSP;                   // this use for carParentSP game objcet 
    public Transform carParentMP;                   // this use for carParentMP game objcet 
    /// <summary>
    /// Player one's car instance. It is null until a mode starts, and keyboard driving waits for
    /// it.
    /// </summary>
    public static GameObject selectedCar;

    /// <summary>
    /// One-shot flag that BumperBallGameTouchHandler reads and clears to launch the ball.
    /// </summary>
    public static bool carChoseStatus;
    public GameObject Menupanel;
    public GameObject CoinsStatusLbl;
    public GameObject CarSelectBtn;
    public GameObject ConfirmPurchase;
    public GameObject ConfirmPurchase2;
    public GameObject SoundOn;
    public GameObject SoundOff;
    /// <summary>
    /// 1 means sound on and 0 means off; saved under "SoundStatus".
    /// </summary>
    public static int SoundStatus = 1;
    public static string gameObjectNameCheck = string.Empty;
    public GameObject Selected;
    public CarSelectArrowHandler CarSelectInstance;








	//*********************************************************************************************************
	// Purpose	:This method is use for start menu method 
	//*********************************************************************************************************
	void Start () 
	{

        // A saved value wins; the field's current value is only the default when nothing is
        // stored.
        SoundStatus = PlayerPrefs.GetInt("SoundStatus", SoundStatus);
        // Sound buttons are set up only until SelectCar has been clicked, since OnClick then
        // records "SelectCar" here.
        if (gameObjectNameCheck != "SelectCar")
        {
            // While muted the SoundOn button is shown, so pressing it turns sound back on.
            if (SoundStatus == 0)
            {
                AudioListener.pause = true;
                SoundOff.SetActive(false);
                SoundOn.SetActive(true);
            }
            else
            {
                AudioListener.pause = false;
                SoundOn.SetActive(false);
                SoundOff.SetActive(true);
            }
        }


	    //create variable with no of product for getting the information about Purchase item and call query method
        string[] sku = { "com.prisalio.caricehokcey.1" };
        // Every object with this script runs this inventory query in its own Start. The product id
        // matches the one bought by the "Yes" button.
        GoogleIAB.queryInventory(sku);
        
	}



    //*********************************************************************************************************
    // Purpose  : This method will use for  Go Pro Value 
    // Paras    : int GoProStatus
    //*********************************************************************************************************
    public static void GoProValueSet(int GoProStatus)
    {
        // At 1, the saved car and theme choices and cars 2 to 4 take effect. At 0 or unset, car 1
        // and theme 1 are used.
        PlayerPrefs.SetInt("GoProo", GoProStatus);           
    }

    //*********************************************************************************************************
    // Purpose  : This method will use for  Car Selected Msg
    // Paras    : int CarSelectedMsg
    //*********************************************************************************************************
    public static void CarSelectedMsgValueSet(int CarSelectedMsg)
    {
        // Stores a car index from 1 to 4. The game later loads the prefab named "Car" plus this
        // number.
        PlayerPrefs.SetInt("CarSelectedMsg", CarSelectedMsg);
    }


    //*********************************************************************************************************
    // Purpose  : This method will use for  SoundValueSet
    // Paras    : int SoundStatus
    //*********************************************************************************************************

    private void SoundValueSet(int SoundStatus)
    {
        PlayerPrefs.SetInt("SoundStatus", SoundStatus);

    }



    //*********************************************************************************************************
    // Purpose	:This method is user for load the specific car 
    // Paras	: string CarChose , Transform carParent
    //*********************************************************************************************************
    public void LoadCarTypePrefab(string CarChose , Transform carParent)
    {
        // CarChose must name a prefab in a Resources folder; if nothing loads, Instantiate gets
        // null and throws. The instance is named CarChose and becomes the static selectedCar that
        // keyboard input drives.
        carTypeInstanceObj = Instantiate(Resources.Load(CarChose)) as GameObject;
        carTypeInstanceObj.transform.parent = carParent;
        // Values are local to carParent, so the same placement works under the single or
        // multiplayer parent.
        carTypeInstanceObj.transform.localPosition = new Vector3(162f, 200f, 970f);
        carTypeInstanceObj.transform.localScale = new Vector3(6f, 12f, 6f);
        carTypeInstanceObj.name = CarChose;
        MenuHandlerScript.selectedCar = carTypeInstanceObj.gameObject;
        

    }
   
    //*********************************************************************************************************
    // Purpose  :This is IEnumerator method and get "gameObjectName" as parameter , set the the isolated delay for
    //           the "singlePlayer" , "multiPlayer" , "settingsbutton" , "selectcar" , "croosbutton"
    // Paras    : string gameObjectName
    //*********************************************************************************************************
    IEnumerator DelayForPlayButtonSound(string gameObjectName)
    {
        // Plays the click sound for 0.3 seconds before acting on gameObjectName, then disables the
        // AudioSource again.
        gameObject.GetComponent<AudioSource>().enabled = true;              // Active the sound for click
        gameObject.GetComponent<AudioSource>().Play();                      // play the sound for click
        yield return new WaitForSeconds(0.3f);                              // wait for 0.3 second
        gameObject.GetComponent<AudioSource>().enabled = false;             // Dective the sound for click

        if (gameObjectName == "MultiPlayer")                                // Chech this condition if "gameObjectName" equal to "MultiPlayer"
        {        
           

            // Needs an active object named "Camera" that carries BumperBallGameTouchHandler.
            GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().GroundParent.SetActive(true);
            BumperBallGameTouchHandler.isMultiplayer = true;
            multiPlayer.SetActive(true);                                      // Activate multiPlayer  
            MenuHandlerScript.whichGameObjClick = "MultiPlayer";            //  Check this variable where "MultiPlayer" pla
            // Unless "GoProo" is 1, the saved car choice is ignored and Car1 is loaded.
            if (PlayerPrefs.GetInt("GoProo", 0) == 1)                       // Check this condation if prefrenceble Gopro value set.
            {
                LoadCarTypePrefab("Car" + PlayerPrefs.GetInt("CarSelectedMsg", 1), carParentMP);          // call this method to show player selected car  
            }
            else
            {
                LoadCarTypePrefab("Car" + 1, carParentMP);                       // Call this method to show default car
            }
            // The touch handler picks these flags up on its next Update: carChoseStatus launches
            // the ball, and menuClickStatus loads the theme and hides the menu.
            MenuHandlerScript.carChoseStatus = true;
            MenuHandlerScript.menuClickStatus = true;
            ScoreHandlerScript.progStatus = true;
            StopCoroutine("DelayForPlayButtonSound");                       //Stop the method for this current gameobject iteration
        }
        else if (gameObjectName == "SinglePlayer")                           // Chech this condition if "gameObjectName" equal to "SinglePlayer"
        {
            GameObject.Find("Camera").GetComponent<BumperBallGameTouchHandler>().GroundParent.SetActive(true);
            singlePlayer.SetActive(true);                                       // Activate singlePlayer menu
            if (PlayerPrefs.GetInt("GoProo", 0) == 1)                       // Check this condation if prefrenceble Gopro value set.
            {
                LoadCarTypePrefab("Car" + PlayerPrefs.GetInt("CarSelectedMsg", 1), carParentSP);          // call this method to show player selected car  
            }
            else
            {
                LoadCarTypePrefab("Car" + 1, carParentSP);                       // Call this method to show default car 
            }
            MenuHandlerScript.carChoseStatus = true;
            BumperBallGameTouchHandler.isMultiplayer = false;
            ScoreHandlerScript.progStatus = true;
            MenuHandlerScript.menuClickStatus = true;
            MenuHandlerScript.whichGameObjClick = "SinglePlayer";               //  Check this variable where "SinglePlayer" play

            StopCoroutine("DelayForPlayButtonSound");                       //Stop the method for this current gameobject iteration
        }
        else if (gameObjectName == "SelectCar")                               // Chech this condition if "gameObjectName" equal to "SelectCar"
        {
            ChoseCarPanel.SetActive(true);                                // Activat Chose car panel
            Menupanel.SetActive(false);                                     //Deactivate menupanel
            StopCoroutine("DelayForPlayButtonSound");                       //Stop the method for this current gameobject iteration
        }
	
        // Car 1 can always be confirmed; cars 2 to 4 only when "GoProo" is 1. The Selected marker
        // moves under the confirmed car's parent.
        if (gameObjectName == "CarSelectBtn")                               // Chech this condition if "gameObjectName" equal to "CarSelectBtn"
        {
            if (CarSelectArrowHandler.currentScreenIndex == 1)                  //Check this condation if CarSelectArrowHandler current screenIndex equal to "1"
            {
                CarSelectedMsgValueSet(CarSelectArrowHandler.currentScreenIndex);
                Selected.transform.parent = CarSelectInstance.Car1Parent;

            }
            else if (CarSelectArrowHandler.currentScreenIndex == 2 && PlayerPrefs.GetInt("GoProo", 0) == 1)//Check this condation if CarSelectArrowHandler current screenIndex equal to "2"
            {                                                                                              // And if prefrenceble Gopro value  set.
                CarSelectedMsgValueSet(CarSelectArrowHandler.currentScreenIndex);
                Selected.transform.parent = CarSelectInstance.Car2Parent;
            }
            else if (CarSelectArrowHandler.currentScreenIndex == 3 && PlayerPrefs.GetInt("GoProo", 0) == 1)//Check this condation if CarSelectArrowHandler current screenIndex equal to "3"
            {                                                                                              // And if prefrenceble Gopro value  set.
                CarSelectedMsgValueSet(CarSelectArrowHandler.currentScreenIndex);
                Selected.transform.parent = CarSelectInstance.Car3Parent;
            }
            else if (CarSelectArrowHandler.currentScreenIndex == 4 && PlayerPrefs.GetInt("GoProo", 0) == 1)//Check this condation if CarSelectArrowHandler current screenIndex equal to "4"
            {                                                                                              // And if prefrenceble Gopro value  set.
                CarSelectedMsgValueSet(CarSelectArrowHandler.currentScreenIndex);
                Selected.transform.parent = CarSelectInstance.Car4Parent;
            }
            Selected.SetActive(true);
            StopCoroutine("DelayForPlayButtonSound");                       //Stop the method for this current gameobject iteration
        }

        // SoundOn is the button shown while muted. It unpauses audio, swaps to SoundOff and saves
        // 1.
        if (gameObjectName == "SoundOn")                                // Check this condation if game object name equal to "SoundOn"
        {
           SoundOn.SetActive(false);
           SoundOff.SetActive(true);
           AudioListener.pause = false;
           SoundValueSet(1);                                   // Call this method for settingsOnButton Sopt set.                             
           StopCoroutine("DelayForPlayButtonSound");   // Stop the Enumerator methos

        }
        else if (gameObjectName == "SoundOff")                                // Check this condation if game object name equal to "SoundOff"
        {
            AudioListener.pause = true;
            SoundOff.SetActive(false);
            SoundOn.SetActive(true);
            SoundValueSet(0);                                   // Call this method for settingsOnButton Sopt Not set.  
            StopCoroutine("DelayForPlayButtonSound");   // Stop the Enumerator methos
        }


        // The close button on the car panel returns to the main menu.
        if (gameObjectName == "CroseButton")                                // Chech this condition if "gameObjectName" equal to "CroseButton"
        {
            Menupanel.SetActive(true);                                      //Activate menu panel  
            ChoseCarPanel.SetActive(false);                                 //Deactivate choseCarPanel
            StopCoroutine("DelayForPlayButtonSound");                       //Stop the method for this current gameobject iteration
        }
    }

    //*********************************************************************************************************
    // Purpose	:This method is use for click event
    //*********************************************************************************************************
    void OnClick()
    {
        // Ads are hidden at once; the mode starts only after the click sound delay.
        if (gameObject.name == "SinglePlayer")                              // Chech this condition if "gameObjectName" equal to "SinglePlayer"
        {
            GameObject.Find("AddsManager").GetComponent<AddsManager>().HideAllAds ();
            StartCoroutine(DelayForPlayButtonSound("SinglePlayer"));        // Call this method for button sound set
        }
        else if (gameObject.name == "MultiPlayer")                          // Chech this condition if "gameObjectName" equal to "MultiPlayer"
        {
            GameObject.Find("AddsManager").GetComponent<AddsManager>().HideAllAds();
            StartCoroutine(DelayForPlayButtonSound("MultiPlayer"));         // Call this method for button sound set 
        }

        // When "GoProo" is 1, the lock overlay and coin label are cleared before the car panel
        // opens.
        if (gameObject.name == "SelectCar")                                 // Chech this condition if "gameObjectName" equal to "SelectCar"
        {


            if (PlayerPrefs.GetInt("GoProo", 0) == 1)                       // Check this condation if PlayerPrfs Gopro value set.
            {

                CoinsStatusLbl.SetActive(false);                            //Deactivet CoinsStatusLbl object
                CarSelectBtn.GetComponent<BoxCollider>().enabled = true;      //Activet CarSelectBtn boxcollider  
                CarSelectInstance.LockedCar.SetActive(false);  
            }
            //Check this condation if PlayerPrfs Carr selected msg value set to "1"

            if (PlayerPrefs.GetInt("CarSelectedMsg", 1) == 1)
            {
                Selected.transform.parent = CarSelectInstance.Car1Parent;
                Selected.SetActive(true);
            }
            //Check this condation if PlayerPrfs Carr selected msg value set to "2"
            // and if PlayerPrfs Gopro value set.
            else if (PlayerPrefs.GetInt("CarSelectedMsg", 1) == 2 && PlayerPrefs.GetInt("GoProo", 0) == 1)
            {
                Selected.transform.parent = CarSelectInstance.Car2Parent;
                Selected.SetActive(true);
            }
            //Check this condation if PlayerPrfs Carr selected msg value set to "3"
            // and if PlayerPrfs Gopro value set.
            else if (PlayerPrefs.GetInt("CarSelectedMsg", 1) == 3 && PlayerPrefs.GetInt("GoProo", 0) == 1)
            {
                Selected.transform.parent = CarSelectInstance.Car3Parent;
                Selected.SetActive(true);
            }
            //Check this condation if PlayerPrfs Carr selected msg value set to "4"
            // and if PlayerPrfs Gopro value set.
            else if (PlayerPrefs.GetInt("CarSelectedMsg", 1) == 4 && PlayerPrefs.GetInt("GoProo", 0) == 1)
            {

                Selected.transform.parent = CarSelectInstance.Car4Parent;
                Selected.SetActive(true);
            }
            // Static record that Start reads to skip the sound button setup.
            MenuHandlerScript.gameObjectNameCheck = gameObject.name;
            StartCoroutine(DelayForPlayButtonSound("SelectCar"));       // Call this method for button sound set
        }

        //Check this condation if game object name equal to "SoundOn" or "SoundOff"
        if (gameObject.name == "SoundOn")
        {
           
            StartCoroutine(DelayForPlayButtonSound("SoundOn"));    // Call this method for button sound set            
        }
        else if (gameObject.name == "SoundOff")
        {
            
            
            StartCoroutine(DelayForPlayButtonSound("SoundOff")); // Call this method for button sound set
        }

        //Check this condation if game object name equal to "CarSelectBtn" then At the time of click on this the currentscreenindex(String)
        //will set in prefrenceble car msg. 
        if (gameObject.name == "CarSelectBtn")  
        {
            CarSelectedMsgValueSet(CarSelectArrowHandler.currentScreenIndex);
            Selected.SetActive(true);
            StartCoroutine(DelayForPlayButtonSound("CarSelectBtn"));         // Call this method for button sound set

        }

        //Check this condation if game object name equal to "GoProBtn" 
        // and if PlayerPrfs Gopro value not set.
        if (gameObject.name == "GoProBtn")
        {
            // If already unlocked, the second confirmation panel opens instead of the purchase
            // prompt.
            if (PlayerPrefs.GetInt("GoProo", 0) != 1)
            {
                ConfirmPurchase.SetActive(true);
            }
            //Check this condation if game object name equal to "GoProBtn" 
            //Check this condation if PlayerPrfs Gopro value set.
            //else active the confirm purchase2 msg
            else
            {
                ConfirmPurchase2.SetActive(true);
            }

        }
        

        //Check this condation if game object name equal to "Yes" .
        //Intillise the all the In-App value to false.
        //run the purchasePorduct method , and pass product id.
        if (gameObject.name == "Yes")
        {
            // Both flags are cleared before the purchase, so Update reacts only to this request's
            // result.
            GoogleIAB.canUpdate = false;
            GoogleIAB.isSuccessUpdate = false;
            GoogleIAB.purchaseProduct("com.prisalio.caricehokcey.1");

        }
         //Check this condation if game object name equal to "Close" 
         //And deactivate the confirmpurchase panel
        if (gameObject.name == "Close")
        {
            ConfirmPurchase.SetActive(false);
        }

        //Check this condation if game object name equal to "No" 
        //And deactivate the confirmpurchase panel
        if (gameObject.name == "No")
        {
            ConfirmPurchase.SetActive(false);
        }
        

        //Check this condation if game object name equal to "CroseButton" 
        if (gameObject.name == "CroseButton")
        {
            StartCoroutine(DelayForPlayButtonSound("CroseButton"));        // Call this method for button sound set            
        }
    }

	void Update()
	{

        //Check this condation if In app call back response.
        if (GoogleIAB.canUpdate) 
        {
            //If Response is successfull update the Preferenace ,for Go Pro set to "1",and CarselctedMsg set to "1"
            //For Theme value set to 1. and set the playerprefs value "Gopro" is set to one. fo All the status.
            GoogleIAB.canUpdate = false;
            // canUpdate is already cleared above, so each result is handled once whichever branch
            // runs.
            if (GoogleIAB.isSuccessUpdate)
            {
                GoogleIAB.isSuccessUpdate = false;

                // A successful purchase also resets the car and theme choices to 1.
                GoProValueSet(1);

                CarSelectedMsgValueSet(1);

                ThemeSelection.ThemeSelectedMsgValueSet(1);
               
                
                PlayerPrefs.SetInt("GoProo",1);
               //Intialized the message text with saucess message..
                GameObject.Find("text").GetComponent<UILabel>().text = "Congratulation! \n You Have Successfully \n Enjoy Pro Version";
               
                
            }
            //If the In App google call is not sucessfull .Intialized the msg text with unsucesss message.
            else
            {
                // Needs an active object named "text" with a UILabel, as the success message does.
                GameObject.Find("text").GetComponent<UILabel>().text = "Oopss! \n Something went wrong \n Pleasr try again later";
            }
        }

	}
}
