using UnityEngine;

/// <summary>
/// Arrow buttons on the car select panel. Each step shows exactly one of Car1 to Car4.
/// </summary>
public class CarSelectArrowHandler : MonoBehaviour
{


    /// <summary>
    /// Static, so both arrow buttons and MenuHandlerScript share one index, kept between 1 and
    /// maxScreen.
    /// </summary>
    public static int currentScreenIndex = 1; // this variable store current screen index
    /// <summary>
    /// Upper bound for currentScreenIndex. NextCarShow only has cases 1 to 4, so a larger bound
    /// needs new cases and car fields.
    /// </summary>
    private static int maxScreen = 4; // this variable use for max screen on menu screen

    public GameObject Car1;                         // this store refference of Car1
    public GameObject Car2;                         // this store refference of Car2
    public GameObject Car3;                         // this store refference of Car3
    public GameObject Car4;                         // this store refference of Car4
    public GameObject CarStatus;                    //  this store refference of CarStatus
    public Transform Car1Parent;                    // this store refference of Car1Parent
    public Transform Car2Parent;                    // this store refference of Car2Parent
    public Transform Car3Parent;                    // this store refference of Car3Parent
    public Transform Car4Parent;                    // this store refference of Car4Parent
    public GameObject LockedCar;                    // this store refference of LockedCar               
    public GameObject CoinsStatusLbl;               // this store refference of CoinsStatusLbl

    void Start()
    {

        // The index is static, so the last car viewed is shown again when this object starts.
        NextCarShow(); 
    }



    //*********************************************************************************************************
    // Purpose  :This method is used show next screens on menu panel, based on current screen index
    //*********************************************************************************************************
    private void NextCarShow()
    {
        // An index outside 1 to 4 matches no case and changes nothing.
        switch(currentScreenIndex)
        {
            case 1: Car2.SetActive(false);                                          // Deactivate Car2 object
                    Car3.SetActive(false);                                          // Deactivate Car3 object
                    Car4.SetActive(false);                                          // Deactivate Car4 object
                    Car1.SetActive(true);                                           // Activate Car1 object
                    break;

            case 2: Car1.SetActive(false);                                          // Deactivate Car1 object 
                    Car3.SetActive(false);                                          // Deactivate Car3 object
                    Car4.SetActive(false);                                          // Deactivate Car4 object
                    Car2.SetActive(true);                                           // Activate Car2 object
                    break;

            case 3: Car2.SetActive(false);                                          // Deactivate Car2 object
                    Car4.SetActive(false);                                          // Deactivate Car4 object
                    Car1.SetActive(false);                                          // Deactivate Car1 object
                    Car3.SetActive(true);                                           // Activate Car3 object 
                    break;

            case 4: Car3.SetActive(false);                                          // Deactivate Car3 object
                    Car1.SetActive(false);                                          // Deactivate Car1 object
                    Car2.SetActive(false);                                          // Deactivate Car2 object
                    Car4.SetActive(true);                                           // Activate Car4 object
                    break;
        }

    }

    //*********************************************************************************************************
    // Purpose  :This method is used check Locked status of car 
    // Paras    : int CarCurrentScreenIndex
    //*********************************************************************************************************
    private void CarLocked(int CarCurrentScreenIndex)
    {
       
        // Only car 1 is free. A higher index shows the lock and the coin label, and disables the
        // select button's collider so it cannot be pressed. "CarSelectBtn" must be active for
        // GameObject.Find to see it.
        if (CarCurrentScreenIndex > 1)                                          // Check this coundition if CarCurrentScreenIndex greter then "1" 
        {          
            LockedCar.SetActive(true);                                          // Activet LockedCar object
            CoinsStatusLbl.SetActive(true);                                     //Activet CoinsStatusLbl object
            GameObject.Find("CarSelectBtn").GetComponent<BoxCollider>().enabled = false;            //Find "CarSelectBtn" object and Deactivet his BoxCollider 
        }
        else
        {
            LockedCar.SetActive(false);                                         // Deactivate  LockedCar object 
            GameObject.Find("CarSelectBtn").GetComponent<BoxCollider>().enabled = true;             //Find "CarSelectBtn" object and Activate his BoxCollider 
            CoinsStatusLbl.SetActive(false);                                     //Deactivet CoinsStatusLbl object
        }
    }

    //*********************************************************************************************************
    // Purpose  : This method is used check OneClick status 
    //*********************************************************************************************************
    void OnClick()
    {
        // The object name decides the direction. The bound checks keep the index in range, so
        // Right at 4 or Left at 1 does nothing.
        if (gameObject.name == "RightArrowCarSelect" && currentScreenIndex < maxScreen)//Check this coundation if played game object name and currentScreenIndex less the maxscreen      
        {

            currentScreenIndex++;                                           //Increment  currentScreenIndex by one normaly                  
            // The lock display is updated only while "GoProo" is 0; otherwise it stays as set
            // elsewhere.
            if (PlayerPrefs.GetInt("GoProo", 0) == 0)                       // Check this coundation if prefrenceble Gopro value not set.   
            {
                CarLocked(currentScreenIndex);                              // Call CarLocked Function with currentScreenIndex pa
            }
            NextCarShow ();                                                 //Call NextCarShow function.
        }
        if (gameObject.name == "LeftArrowCarSelect" && currentScreenIndex > 1)//Check this coundation if played game object name and currentScreenIndex grater then "1" 
        {
            currentScreenIndex--;                                           //Decrement  currentScreenIndex by one normaly
            if (PlayerPrefs.GetInt("GoProo", 0) == 0)                       // Check this coundation if prefrenceble Gopro value not set. 
            {
                CarLocked(currentScreenIndex);                              // Call CarLocked Function with currentScreenIndex pa
            }
            NextCarShow ();                                                 //Call NextCarShow function.
        }
    }
}
