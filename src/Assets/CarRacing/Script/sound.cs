using UnityEngine;

public class sound : MonoBehaviour {

   public GameObject ball;
	// Use this for initialization
	void Start () {
       // Found by name at Start, replacing any Inspector value. Null if no "BallSphere" exists
       // then.
       ball = GameObject.Find("BallSphere");

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
