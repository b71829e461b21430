/*
 * Steers this rigidbody straight toward each waypoint in turn at Speed, moving on once within 1
 * unit; after the last one it stops and tells the scene's gamePlay that the level is complete.
 */
using UnityEngine;

public class passengerDrop : MonoBehaviour
{
	void Start()
	{
	
	}
		
	void Update()
	{
		if (!destinationReach) 
		{
			if (CurWaypoint < WayPoints.Length) 
			{
				Target = WayPoints [CurWaypoint].position;
				MoveDirection = Target - transform.position;
				Velocity = GetComponent<Rigidbody> ().velocity;
				// Example: 0.8 units away counts as reached, and Velocity keeps the rigidbody's
				// current value for this frame.
				if (MoveDirection.magnitude < 1) 
				{
					CurWaypoint++;
				} 
				else
				{
					Velocity = MoveDirection.normalized * Speed;
				}
			} 
			else 
			{
				Velocity = Vector3.zero;
				destinationReach = true;
			}
			GetComponent<Rigidbody> ().velocity = Velocity;
			transform.LookAt (Target);
			// destinationReach stops any further Update work, so levelComplete runs only once.
			if (destinationReach) 
			{
				Sit ();				
			}
		}
	}
	void Sit()
	{
		print ("helooooooooo");
		gamePlay g = (gamePlay)FindObjectOfType (typeof(gamePlay));
		g.levelComplete ();
	}
	bool destinationReach;
	public Transform[] WayPoints;
	public float Speed;
	public int CurWaypoint = 0;
	public Vector3 Target;
	public Vector3 MoveDirection;
	public Vector3 Velocity;
}
