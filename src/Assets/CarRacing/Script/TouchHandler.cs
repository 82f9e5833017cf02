/*
 * Abstract base that turns mouse or touch input into start, move, long-touch and end callbacks for
 * subclasses. When platformIsEditor is set, Update follows one mouse button; otherwise it walks
 * Input.touches each frame. Both paths keep a single shared set of start, previous and current
 * positions and a start time. Subclasses implement the three abstract handlers and may override
 * OnTouchLong; the raycast helper records the hit point in collisionVector.
 */
using UnityEngine;

public abstract class TouchHandler : MonoBehaviour
{


	public enum ScreenTouchType
	{
		TouchNormal,
		TouchLong,
	}
	
	[SerializeField]protected Camera cam;
	
	private bool touchStarted;
	private bool touchIsMoving;
	private bool touchEnded;
	private bool checkPosChange;
	private bool platformIsEditor;
	private bool touchLongIsDone;

	private float touchStartTime;
	private float duration;

	private Vector3 initialMousePos = Vector3.zero;
	private Vector3 currMousePos = Vector3.zero;
	private Vector3 prevMousePos = Vector3.zero;
	private Vector3 deltaMove = Vector3.zero;
	public Vector3 collisionVector;
	
	
	private ScreenTouchType touchType;
	
	/// <summary>
	/// A touch becomes TouchLong once it has lasted at least this many seconds while staying within
	/// touchLongSensitivity pixels of where it began.
	/// </summary>
	[SerializeField]protected float touchLongTriggTime;
	[SerializeField]protected float touchLongSensitivity = 20f;
	
	
	public void Start()
	{
		Input.multiTouchEnabled = true; 
		
	}
	
	protected virtual void OnTouchLong()
	{
		
	}
	
	
	protected abstract void OnTouchStart(Vector3 tapPositon, ScreenTouchType touchType);
	protected abstract void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType);
	protected abstract void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType);
	
	
	
	protected Vector3 ConvertScreenToWorld(Vector3 tapPosition)
	{
		
		return cam.ScreenToWorldPoint(tapPosition);
		
	}
	
	
	protected GameObject GetTouchedGameObj(Vector3 tapPosition)
	{
		
		if(cam!=null)
		{
			RaycastHit hit;
			// The ray length is the camera's clip range, far minus near. No camera or no hit
			// returns null and leaves collisionVector unchanged.
			if(Physics.Raycast(cam.ScreenPointToRay(tapPosition), out hit, cam.farClipPlane - cam.nearClipPlane))
			{
				collisionVector = hit.point;
				return hit.transform.gameObject;
			}
			else
				return null;
		}
		return null;
	}
	
	
	
	
	public void Update()
	{
		
		if(platformIsEditor)
		{
			currMousePos = Input.mousePosition;
			duration = Time.time - touchStartTime;
			deltaMove = currMousePos - prevMousePos;
			
			// Runs exactly once; the mouse path handles a single pointer.
			for (int i = 0; i < 1; i++)
			{ 
				
				if(Input.GetMouseButton(0) && !touchStarted)
				{
					currMousePos = Input.mousePosition;
					
					touchStarted = true;
					prevMousePos = currMousePos;
					initialMousePos = currMousePos;
					touchStartTime = Time.time;
					
					OnTouchStart(currMousePos, touchType);
					
				}
				
				else if(Input.GetMouseButton(0) && touchStarted)
				{
					touchIsMoving = true;
					SetTouchTypeAndTriggerEvent();
					prevMousePos = currMousePos;
					
					// With CheckPosChange on, a held but unmoving mouse sends no OnTouchMoved;
					// this flag affects only the mouse path.
					if(checkPosChange)
					{
						if(deltaMove != Vector3.zero)
						{
							OnTouchMoved(currMousePos, deltaMove, duration, touchType);
							
						}
					}
					else
					{
						OnTouchMoved(currMousePos, deltaMove, duration, touchType);
						
					}
					
				}
				
				
				else if(!Input.GetMouseButton(0))
				{
					
					if(touchStarted || touchIsMoving)
					{
						OnTouchEnd(currMousePos, duration, touchType);
						ResetAllVarOnTouchEnd();
					}
					
				}
				
				
			}
		}
		else 
		{
			Touch[] touches = Input.touches;
			
			
			
			
			
			duration = Time.time - touchStartTime;
			
			// All touches share one set of position fields, so with several fingers each delta is
			// measured against the previously processed finger's position.
			for (int i = 0; i < touches.Length; i++)
			{ 
				currMousePos = Input.GetTouch(i).position;
				deltaMove = currMousePos - prevMousePos;
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					prevMousePos = currMousePos;
					initialMousePos = currMousePos;
					touchStartTime = Time.time;
					
					OnTouchStart(currMousePos, touchType);
					
				}
				
				else if(Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
				{
					
					SetTouchTypeAndTriggerEvent();
					
					prevMousePos = currMousePos;
					
					
					OnTouchMoved(currMousePos, deltaMove, duration, touchType);
					
				}
				
				
				
				else
				{
					// Any phase other than Began, Moved or Stationary, such as Ended or Canceled,
					// ends the touch.
					OnTouchEnd(currMousePos, duration, touchType);
					ResetAllVarOnTouchEnd();
				}
				
				
			}
			
			
			
		}
		
		
	}
	
	
	private void SetTouchTypeAndTriggerEvent()
	{
		float dist = Vector3.Distance(initialMousePos, currMousePos);
		// Example: with touchLongTriggTime 1 and sensitivity 20, a finger 15 pixels from its start
		// after 1.2 seconds triggers OnTouchLong once; touchLongIsDone blocks repeats until the
		// touch ends.
		if( !touchLongIsDone && dist <= touchLongSensitivity && duration >= touchLongTriggTime)
		{
			touchType = ScreenTouchType.TouchLong;
			OnTouchLong();
			touchLongIsDone = true;
			
		}
		
		
	}
	
	
	public bool CheckPosChange {
		get {
			return checkPosChange;
		}
		set {
			checkPosChange = value;
		}
	}
	
	/// <summary>
	/// Clears per-touch state so the next touch starts as TouchNormal. touchStartTime is set again
	/// when the next touch begins.
	/// </summary>
	private void ResetAllVarOnTouchEnd()
	{
		touchStarted = false;
		touchIsMoving = false;
		touchLongIsDone = false;
		touchType = ScreenTouchType.TouchNormal;
		
		prevMousePos = Vector3.zero;
		initialMousePos = Vector3.zero;
		
	}
	
}
