/*
 * Same waypoint walk as passengerDrop: it heads for each waypoint at Speed and advances within 1
 * unit, then stops and calls gamePlay.destroy once, since carReach blocks later Update work.
 */
using UnityEngine;

public class passengerMoveAndSite : MonoBehaviour 
{


	void Start()
	{
		
	}

	void Update()
	{
		if (!carReach) 
		{
			// With no waypoints set, the walk ends on the first frame.
			if (CurWaypoint < WayPoints.Length) 
			{
				Target = WayPoints [CurWaypoint].position;
				MoveDirection = Target - transform.position;
				Velocity = GetComponent<Rigidbody> ().velocity;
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
				carReach = true;
			}
			GetComponent<Rigidbody> ().velocity = Velocity;
			transform.LookAt (Target);
			if (carReach) 
			{
				Sit ();				
			}
		}
	}
	void Sit()
	{
		
		gamePlay g = (gamePlay)FindObjectOfType (typeof(gamePlay));
		g.destroy ();
	}
	bool carReach;
	public Transform[] WayPoints;
	public float Speed;
	public int CurWaypoint = 0;
	public Vector3 Target;
	public Vector3 MoveDirection;
	public Vector3 Velocity;
}
