/*
 * Drives up to two bumper cars from the keyboard and from on-screen joysticks, and starts a round
 * once the menu scripts raise their static flags. Each frame Update reads the arrow keys for the
 * menu-selected car and W/A/S/D for Car2MP. Before every OnPlayerInput call it loads that car's
 * wheel colliders and torque settings into shared fields. Touch callbacks from the base
 * TouchHandler turn a joystick drag into a heading and a push. Touch release or key release zeroes
 * motor torque. While ScoreHandlerScript.GoalStatusCheck is set, keys zero the back-wheel torque
 * instead of driving, and drag and release touches are dropped.
 */
using System;
using UnityEngine;
using SgLib; 

/// <summary>
/// This is class is used to handle touch events
/// </summary>
public class BumperBallGameTouchHandler : TouchHandler
{

    //--Key Names defining all inputs for car
    private const string leftInput = "Left";
    /// <summary>
    /// OnPlayerInput matches these names with string.Contains, so a name that holds two of them
    /// fires both actions.
    /// </summary>
    private const string rightInput = "Right";
    private const string upInput = "Up";
    private const string downInput = "Down";
    private const string leftUp = "LeftUpArrow";
    private const string leftDown = "LeftDownArrow";
    private const string rightUp = "RightUpArrow";
    private const string rightDown = "RightDownArrow";
    private const string noneInput = "None";
    //--
    

    //////--Declarations

    private GameObject touchedGameObj;
    private bool leftRot;
    private bool rightRot;
    private bool P2leftRot;
    private bool P2rightRot;
    /// <summary>
    /// Static so other scripts can reach the ball; Update fills it with the scene object named
    /// BallSphere once a car has been chosen.
    /// </summary>
    public static GameObject Ball = null;
    /// <summary>
    /// Force scale for joystick driving; OnJoysticInput halves it, so each touch event pushes the
    /// car forward with a force of 0.5.
    /// </summary>
    private float MoveSpeed = 1.0f;
    public GameObject Car2OponentSP;
    public GameObject Car2MP;
    public GameObject MenuPanel;
    public GameObject restartPanel;
    /// <summary>
    /// Static handle to the theme prefab instance that Update loads after a menu click.
    /// </summary>
    public static GameObject PlanePanel;
    public Transform ThemePanel;
    public GameObject BgLose;
    public GameObject BgWin;
    public GameObject BgDraw;
    public GameObject GroundParent;
    private float angleMultiplyer = 350.0f;
    /// <summary>
    /// Player 2 gets half player 1's motor torque (200 against 400) but twice the keyboard turn
    /// rate (4 against 2 degrees per call).
    /// </summary>
    private float p2Torque = 200.0f;
    private float p2RotSpeed = 4.0f;
    private float p1Torque = 400.0f;
    private float p1RotSpeed = 2.0f;
    private float radius = 0.35f; // Radius of Image Arrow
    /// <summary>
    /// Set by MenuHandlerScript when single or multiplayer is picked.
    /// </summary>
    public static bool isMultiplayer;
    /// <summary>
    /// Starts true; when false, SetP1Wheels and SetP2Wheels deactivate the four wheel objects they
    /// load.
    /// </summary>
    private bool isTyreEnable = true;
    private bool KeyPressedStatusP1UpOrDown;
    private bool KeyPressedStatusP2UpOrDown;
    private Vector3 leftPos;
    private Vector3 rightPos;
    /// <summary>
    /// The car the most recent key or touch addressed; OnTouchEnd cancels torque on it and
    /// GetAngleStep reads its current heading.
    /// </summary>
    private GameObject selectedCar;
    /// <summary>
    /// Wheel colliders shared by both players: SetP1Wheels, SetP2Wheels and CancelTorque each
    /// overwrite all four, and OnPlayerInput writes torque to whatever lB and rB hold at that
    /// moment.
    /// </summary>
    private WheelCollider lB;
    private WheelCollider lF;
    private WheelCollider rB;
    private WheelCollider rF;
    /// <summary>
    /// Set by OnPlayerInput when up or down is applied to a car; Update clears a flag once both of
    /// that player's drive keys are up, and each frame a flag is false that car's torque is zeroed.
    /// </summary>
    private bool isTorqueP1;
    private bool isTorqueP2;
    /// <summary>
    /// Copied from the p1 or p2 settings by SetP1Torque or SetP2Torque before each keyboard call to
    /// OnPlayerInput.
    /// </summary>
    private float torque;
    private float rotationalSpeed;
    ///////

	/// <summary>
	/// This method defines the start of all code execution
	/// </summary>
	void Start ()
    {
        base.Start();
	}

    private void SetP1Torque()
    {
        torque = p1Torque;
        rotationalSpeed = p1RotSpeed;
    }


    private void SetP2Torque()
    {
        torque = p2Torque;
        rotationalSpeed = p2RotSpeed;
    }

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
    {
        base.Update();

        // Keyboard driving runs only once the menu has loaded a car; keys for both players are
        // checked every frame, so both cars can be driven at once.
        if (MenuHandlerScript.selectedCar != null)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Each key block loads the target car, its wheels and its torque before calling
                // OnPlayerInput, which relies on those shared fields; changing that order could
                // apply torque to the other car's wheels.
                this.selectedCar = MenuHandlerScript.selectedCar;
                this.SetP1Wheels();
                this.SetP1Torque();
                OnPlayerInput(upInput, this.selectedCar);
            }
            // W/A/S/D drive Car2MP with the player 2 settings.
            if (Input.GetKey(KeyCode.W))
            {   
                this.selectedCar = Car2MP;
                this.SetP2Wheels();
                this.SetP2Torque();
                OnPlayerInput(upInput, this.selectedCar);
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                this.selectedCar = MenuHandlerScript.selectedCar;
                this.SetP1Wheels();
                this.SetP1Torque();
                OnPlayerInput(downInput, this.selectedCar);
            }
            if (Input.GetKey(KeyCode.S))
            {
                this.selectedCar = Car2MP;
                this.SetP2Wheels();
                this.SetP2Torque();
                OnPlayerInput(downInput, this.selectedCar);
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                this.selectedCar = MenuHandlerScript.selectedCar;
                this.SetP1Wheels();
                this.SetP1Torque();
                OnPlayerInput(leftInput, this.selectedCar);
            }
            if (Input.GetKey(KeyCode.A))
            {
                this.selectedCar = Car2MP;
                this.SetP2Wheels();
                this.SetP2Torque();
                OnPlayerInput(leftInput, this.selectedCar);
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                this.selectedCar = MenuHandlerScript.selectedCar;
                this.SetP1Wheels();
                this.SetP1Torque();
                OnPlayerInput(rightInput, this.selectedCar);
            }
            if (Input.GetKey(KeyCode.D))
            {
                this.selectedCar = Car2MP;
                this.SetP2Wheels();
                this.SetP2Torque();
                OnPlayerInput(rightInput, this.selectedCar);
            }

            // Torque is cleared only when neither drive key of that player is held; holding a
            // turning key alone does not keep it.
            if (!Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.DownArrow))
            {
                isTorqueP1 = false;
            }
            if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S))
            {
                isTorqueP2 = false;
            }

            // Runs every frame the flag is false, so a car with no drive key held has all four
            // motor torques forced to zero.
            if (isTorqueP1 == false)
            {
                CancelTorque(MenuHandlerScript.selectedCar);
            }
            if (isTorqueP2 == false)
            {
                CancelTorque(Car2MP);
            }
        }
        // Runs once per menu click: MenuHandlerScript sets the flag, and this block resets it
        // after loading the theme.
        if (MenuHandlerScript.menuClickStatus == true)
        {
            // With the GoProo preference at 1, the saved theme number (default 1) is used;
            // otherwise theme 1 is loaded.
            if (PlayerPrefs.GetInt("GoProo", 0) == 1)
            {
                ThemeSelection.LoadThemePrefab(PlayerPrefs.GetInt("ThemeSelectedMsg", 1), ThemePanel);
            }
            else
            {
                ThemeSelection.LoadThemePrefab(1, ThemePanel);
            }
            PlanePanel = ThemeSelection.themePrefabInstanceObj.gameObject;
            MenuHandlerScript.menuClickStatus = false;
            MenuPanel.SetActive(false);     
        }

        // One-shot start of play after a car is loaded: the ball is found by name and given an
        // initial push of (1, 21, 50), mostly along +z and upward.
        if (MenuHandlerScript.carChoseStatus == true)
        {

            MenuHandlerScript.carChoseStatus = false;
            Ball =GameObject.Find("BallSphere");
            Ball.gameObject.rigidbody.AddForce(1, 21,50);
        }
	}


    /// <summary>
    /// This method is called when a touch starts
    /// </summary>
    /// <param name="tapPosition"></param>
    /// <param name="touchType"></param>
    protected override void OnTouchStart(Vector3 tapPosition, ScreenTouchType touchType)
    {
        // The touched object is picked from the raw screen position before that position is
        // converted to world space for the joystick math.
        this.touchedGameObj = this.GetTouchedGameObj(tapPosition);

        tapPosition = ConvertScreenToWorld(tapPosition);
       
       
        if (this.touchedGameObj != null)
        {
            // The joystick's parent name selects the car: P1 gives the menu-selected car, and any
            // other name gives Car2MP.
            this.selectedCar = GetControllerCar(this.touchedGameObj.transform.parent.name);
            this.SetP1Wheels();
            // Move the Image in the Joystic Start Postion 
            MoveInnerCircle(this.touchedGameObj, tapPosition);

            //move Car with Joystic Input
            OnJoysticInput(this.selectedCar, this.touchedGameObj.transform.position, tapPosition);
        }
    }

    /// <summary>
    /// This method is called when an object is touched and dragged
    /// </summary>
    /// <param name="tapPosition"></param>
    /// <param name="deltaMove"></param>
    /// <param name="duration"></param>
    /// <param name="touchType"></param>
    protected override void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType)
    {
        this.touchedGameObj = this.GetTouchedGameObj(tapPosition);

        tapPosition = ConvertScreenToWorld(tapPosition);

        // While a goal is being handled, drag input is dropped and the touched object is
        // forgotten.
        if (!ScoreHandlerScript.GoalStatusCheck)
        {
            if (this.touchedGameObj != null)
            {
                this.selectedCar = GetControllerCar(this.touchedGameObj.transform.parent.name);
                this.SetP1Wheels();
                // Move the Image in the Joystic Start Postion 
                MoveInnerCircle(this.touchedGameObj, tapPosition);
                OnJoysticInput(this.selectedCar, this.touchedGameObj.transform.position, tapPosition);
            }
        }
        else
        {
            this.touchedGameObj = null;
        }
    }

    /// <summary>
    /// This method is called when a touch ends
    /// </summary>
    /// <param name="tapPosition"></param>
    /// <param name="duration"></param>
    /// <param name="touchType"></param>
    protected override void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType)
    {
        this.touchedGameObj = this.GetTouchedGameObj(tapPosition);

        tapPosition = ConvertScreenToWorld(tapPosition);

        if (!ScoreHandlerScript.GoalStatusCheck)
        {
            if (this.touchedGameObj != null && this.touchedGameObj.name == "ImageArrow")
            {
                // Releasing on the arrow image snaps the inner circle back to the arrow's centre.
                this.touchedGameObj.transform.parent.FindChild("InnerCircle").position = this.touchedGameObj.transform.position;
            }
            // Zeroes torque on the car addressed last, whatever object the finger lifted off.
            CancelTorque(this.selectedCar);
        }
        else
        {
            this.touchedGameObj = null;
        }
    }
    /// <summary>
    /// Looks up the four wheel children by name and zeroes their motor torque, skipping a null car;
    /// this overwrites the shared wheel fields with this car's wheels.
    /// </summary>
    private void CancelTorque(GameObject selectedCar)
    {
        if (selectedCar != null)
        {
            lB = selectedCar.transform.FindChild("LB").GetComponent<WheelCollider>();
            lF = selectedCar.transform.FindChild("LF").GetComponent<WheelCollider>();
            rB = selectedCar.transform.FindChild("RB").GetComponent<WheelCollider>();
            rF = selectedCar.transform.FindChild("RF").GetComponent<WheelCollider>();
            lF.motorTorque = 0;
            rF.motorTorque = 0;
            lB.motorTorque = 0;
            rB.motorTorque = 0;
        }
    }


    /// <summary>
    /// This method will move the inner circle to the tap position
    /// </summary>
    /// <param name="touchedGObj"></param>
    /// <param name="tapPosition"></param>
    private void MoveInnerCircle(GameObject touchedGObj, Vector3 tapPosition)
    {
        // Only the arrow image acts as the joystick base; any other touched object leaves the
        // inner circle where it is.
        if (touchedGObj.name == "ImageArrow")
        {
            Transform innerTrans = touchedGObj.transform.parent.FindChild("InnerCircle");

            Vector2 outerPos = new Vector2(touchedGObj.transform.position.x, touchedGObj.transform.position.z);
            Vector2 innerPos = new Vector2(tapPosition.x, tapPosition.z);
            Vector2 mainPos = new Vector2(innerTrans.position.x, innerTrans.position.z);

            // Distance is measured in the x-z plane. Example: arrow at (0,0) and tap at (0.2,0.2)
            // gives about 0.28, inside the 0.35 radius, so the circle moves; a tap at (0.3,0.3)
            // gives about 0.42 and is ignored.
            float dist = Vector2.Distance(innerPos, outerPos);
            
            if (dist <= radius)
            {
                innerTrans.position = tapPosition;
                // After moving to the tap point, the local y is pinned back to 30 so only x and z
                // follow the finger.
                innerTrans.localPosition = new Vector3(innerTrans.localPosition.x, 30.0f, innerTrans.localPosition.z);
            }

            else
            {
                //do nothing
            }
        }
    }

    private void SetP1Wheels()
    {

        // The LB child check keeps an object without wheels from being loaded.
        if (MenuHandlerScript.selectedCar != null && MenuHandlerScript.selectedCar.transform.FindChild("LB") != null)
        {
            lB = MenuHandlerScript.selectedCar.transform.FindChild("LB").GetComponent<WheelCollider>();
            lF = MenuHandlerScript.selectedCar.transform.FindChild("LF").GetComponent<WheelCollider>();
            rB = MenuHandlerScript.selectedCar.transform.FindChild("RB").GetComponent<WheelCollider>();
            rF = MenuHandlerScript.selectedCar.transform.FindChild("RF").GetComponent<WheelCollider>();
            if (!isTyreEnable)
            {
                lB.gameObject.SetActive(false);
                lF.gameObject.SetActive(false);
                rB.gameObject.SetActive(false);
                rF.gameObject.SetActive(false);
            }
        }
    }

    private void SetP2Wheels()
    {
        if (Car2MP != null && Car2MP.transform.FindChild("LB") != null)
        {
            lB = Car2MP.transform.FindChild("LB").GetComponent<WheelCollider>();
            lF = Car2MP.transform.FindChild("LF").GetComponent<WheelCollider>();
            rB = Car2MP.transform.FindChild("RB").GetComponent<WheelCollider>();
            rF = Car2MP.transform.FindChild("RF").GetComponent<WheelCollider>();
            if (!isTyreEnable)
            {
                lB.gameObject.SetActive(false);
                lF.gameObject.SetActive(false);
                rB.gameObject.SetActive(false);
                rF.gameObject.SetActive(false);
            }
        }

    }






    /// <summary>
    /// This method will select the appropriate car on OnTouchStart
    /// </summary>
    /// <param name="playerType"></param>
    private GameObject GetControllerCar(string playerType)
    {
        // Any name other than P1 maps to Car2MP.
        if (playerType == "P1")
        {
            return MenuHandlerScript.selectedCar;
        }
        else
        {
            return Car2MP;
        }
    }

    /// <summary>
    /// This method will contain the logic for Player input using Joystic
    /// </summary>
    /// <param name="joystickCenter"></param>
    /// <param name="tapPosition"></param>
    private void OnJoysticInput(GameObject controllerCar, Vector3 joystickCenter, Vector3 tapPosition)
    {
        if (controllerCar != null)
        {
            // Both points are reduced to x-z, with world z held in the y component.
            joystickCenter = new Vector2(joystickCenter.x, joystickCenter.z);
            tapPosition = new Vector2(tapPosition.x, tapPosition.z);
            Vector2 direction = new Vector2(tapPosition.x - joystickCenter.x, tapPosition.y - joystickCenter.y);
            // Atan gives -90..90 degrees from the ratio alone, so the quadrant branches turn it
            // into a 0..360 heading measured clockwise from +z. Examples: (1,1) gives 45, then
            // 90-45 = 45; (1,-1) gives -45, then 180-(90-45) = 135; (-1,-1) gives 45, then 270-45
            // = 225; (-1,1) gives -45, then 360-(90-45) = 315.
            float angle = Mathf.Rad2Deg * Mathf.Atan(direction.y / direction.x);

            if (direction.x <= 0 && direction.y <= 0)
            {
                angle = 270 - angle;
            }
            else if (direction.x >= 0 && direction.y <= 0)
            {
                angle = 180 - (90 + angle);
            }
            else if (direction.x >= 0 && direction.y >= 0)
            {
                angle = 90 - angle;
            }
            else if (direction.x <= 0 && direction.y >= 0)
            {
                angle = 360 - (90 + angle);
            }
            // The car turns only a third of the way toward the heading per touch event, then gets
            // a small forward push along its new facing.
            angle = this.GetAngleStep(this.selectedCar, angle);
            controllerCar.transform.localEulerAngles = new Vector3(0.0f, angle, 0.0f);
            controllerCar.rigidbody.AddForce(controllerCar.transform.TransformDirection(Vector3.forward) * MoveSpeed/2);
            
        }
    }

    /// <summary>
    /// Returns a heading one third of the way from the car's current yaw to destinationAngle.
    /// Example: current 350 and destination 10 make current -10, step (10+10)/3 ≈ 6.67, result ≈
    /// -3.33, which the transform holds as about 356.67.
    /// </summary>
    private float GetAngleStep(GameObject selectedCar, float destinationAngle)
    {
        float currentAngle = selectedCar.transform.localEulerAngles.y;

        // When one angle lies in 270..360 and the other in 0..90, one side is shifted by 360 so
        // the difference follows the short arc across 0.
        if (currentAngle <= 360 && currentAngle >= 270)
        {
            if (destinationAngle >= 0 && destinationAngle <= 90)
            {
                currentAngle = currentAngle - 360;
            }
        }
        else if (destinationAngle <= 360 && destinationAngle >= 270)
        {
            if (currentAngle >= 0 && currentAngle <= 90)
            {
                destinationAngle = destinationAngle - 360;
            }
        }
        float stepRemaining = (destinationAngle - currentAngle) / 3 ;
        
        return currentAngle + stepRemaining;
    }


    /// <summary>
    /// Applies one key action to controllerCar using the shared torque, rotationalSpeed and wheel
    /// fields that the caller loaded.
    /// </summary>
    private void OnPlayerInput(string inputStr, GameObject controllerCar)
    {
        if (!ScoreHandlerScript.GoalStatusCheck)
        {
            if (controllerCar != null)
            {
                //Rotation
                if (inputStr.Contains(leftInput))
                    controllerCar.transform.Rotate(0, -rotationalSpeed, 0);
                // Left and right rotate the car directly by rotationalSpeed degrees about y on
                // each call, without touching wheel torque.
                if (inputStr.Contains(rightInput))
                    controllerCar.transform.Rotate(0, rotationalSpeed, 0);

                if (inputStr.Contains(upInput))
                {
                    // Only the back wheels are driven; up uses negative torque and down positive,
                    // so flipping this sign reverses the drive direction.
                    lB.motorTorque = -torque;
                    rB.motorTorque = -torque;

                    // Marks which player is driving so Update does not cancel this torque in the
                    // same frame.
                    if (MenuHandlerScript.selectedCar != null && controllerCar == MenuHandlerScript.selectedCar)
                    {
                        isTorqueP1 = true;
                    }
                    else if (Car2MP != null && controllerCar == Car2MP)
                    {
                        isTorqueP2 = true;
                    }
                }
                if (inputStr.Contains(downInput))
                {
                    lB.motorTorque = torque;
                    rB.motorTorque = torque;

                    if (MenuHandlerScript.selectedCar != null && controllerCar == MenuHandlerScript.selectedCar)
                    {
                        isTorqueP1 = true;
                    }
                    else if (Car2MP != null && controllerCar == Car2MP)
                    {
                        isTorqueP2 = true;
                    }
                }
            }
        }

        else
        {
            // During goal handling, the back wheels currently held in the shared fields get zero
            // torque instead.
            lB.motorTorque = 0;
            rB.motorTorque = 0;
        }
    }

}
