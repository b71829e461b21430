/*
 * Spins the object about its vertical world axis 0.2 degrees each frame.
 */
using UnityEngine;

public class rotate : MonoBehaviour
{
	void Start ()
	{
		
	}
		
	void Update () 
	{
		transform.RotateAround (transform.position, Vector3.up, 0.2f);
	}
}
