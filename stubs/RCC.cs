// Stand-in for the Realistic Car Controller asset: only the camera and settings members the game's
// scripts set. Nothing drives a car.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}

public class RCC_Settings
{
	public static RCC_Settings Instance = new RCC_Settings ();
	public bool useAccelerometerForSteering, useSteeringWheelForSteering;
}
