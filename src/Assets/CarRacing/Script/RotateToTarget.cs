/*
 * Each frame looks up GoalLeft and sets the x Euler angle to the angle, in degrees and in the XY
 * plane, from that goal to this object.
 */
using UnityEngine;

public class RotateToTarget : MonoBehaviour
{
	Transform _destination;
	void Update()
	{
		_destination =GameObject.Find("GoalLeft").transform;
		
		float AngleRad =Mathf.Atan2(transform.position.y - _destination.position.y,transform.position.x - _destination.position.x);
		float angle=(180/Mathf.PI)*AngleRad;
		
		transform.eulerAngles =new Vector3(angle,90,0);
	}
}
