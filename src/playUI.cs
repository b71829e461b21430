/*
 * Sets up a gameplay level from the choices saved by the menu: Awake applies the saved control
 * type to RCC_Settings, points the camera tagged camera at the chosen car, moves that car to the
 * level's spawn point and starts a countdown. The countdown and the pause, resume, restart, exit
 * and next-level handlers share the static time field and the global Time.timeScale and
 * AudioListener.volume. Each handler restores a scale of 1 and a saved volume before loading a
 * scene. A time scale of 0.001 marks the paused and failed states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class playUI : MonoBehaviour 
{
	/// <summary>
	/// Awake, so the control flags and the camera target are in place before Start methods in the
	/// scene run.
	/// </summary>
	private void Awake()
	{
		// Flags are set before the car is activated below.
		checkControll ();
		// carID 0 to 2 indexes Car and defaults to 0, the free car, when no car was ever chosen.
		GameObject.FindWithTag ("camera").GetComponent<RCC_Camera> ().playerCar =Car[ PlayerPrefs.GetInt("carID",0)].transform; 
		// Every case does the same steps for levels[n]: it places the car at the level's child
		// named position, copying its rotation too, activates car and level, and starts the
		// countdown. Levels 0 to 10 get 100 seconds and 11 to 19 get 150. Example: level 12
		// activates levels[12] and starts from 150. Any other value, such as 20 or above,
		// activates no level and starts no timer.
		switch (PlayerPrefs.GetInt ("level")) 
		{
		case 0:
			{
				// position must exist as a direct child of the level, since FindChild with a plain
				// name searches only immediate children.
				Car[ PlayerPrefs.GetInt("carID",0)].transform.position = levels [0].transform.FindChild ("position").transform.position;
				Car[ PlayerPrefs.GetInt("carID",0)].transform.rotation = levels [0].transform.FindChild ("position").transform.rotation;
				Car[PlayerPrefs.GetInt("carID",0)].SetActive (true);
				levels [0].SetActive (true);
				time = 100;
				// Started by name so stopCoroutine can stop it by the same string.
				StartCoroutine ("setTime");
				break;
			}
		case 1:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [1].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [1].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [1].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 2:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [2].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [2].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [2].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 3:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [3].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [3].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [3].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 4:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [4].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [4].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [4].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 5:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [5].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [5].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [5].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 6:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [6].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [6].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [6].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 7:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [7].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [7].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [7].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 8:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [8].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [8].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [8].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 9:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [9].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [9].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [9].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 10:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [10].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [10].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [10].SetActive (true);
				time = 100;
				StartCoroutine ("setTime");
				break;
			}
		case 11:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [11].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [11].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [11].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 12:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [12].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [12].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [12].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 13:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [13].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [13].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [13].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 14:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [14].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [14].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [14].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 15:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [15].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [15].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [15].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 16:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [16].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [16].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [16].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 17:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [17].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [17].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [17].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 18:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [18].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [18].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [18].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		case 19:
			{
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.position = levels [19].transform.FindChild ("position").transform.position;
				Car [PlayerPrefs.GetInt ("carID", 0)].transform.rotation = levels [19].transform.FindChild ("position").transform.rotation;
				Car [PlayerPrefs.GetInt ("carID", 0)].SetActive (true);
				levels [19].SetActive (true);
				time = 150;
				StartCoroutine ("setTime");
				break;
			}
		default:
			{
				break;
			}


		}
	}
	void Start () 
	{
		// Gameplay volume uses the saved sound level, which defaults to 1, as the menu's slider shows,
		// when it has never been saved.
		AudioListener.volume = PlayerPrefs.GetFloat ("soundControll", 1);
	}
	
	void Update () 
	{

	}

	/// <summary>
	/// Ticks once per scaled second, decrementing the static time and showing it; with time 100 the
	/// fail state comes after 100 ticks. time == 0 matches only once, so the fail steps run a
	/// single time. The loop itself ends only through stopCoroutine or when the object goes away.
	/// </summary>
	IEnumerator setTime()
	{
		while (true) 
		{
			yield return new WaitForSeconds (1.0f);
			time--;
			timerPannel.text = time.ToString ();
			if (time == 0) 
			{
				levelFailPannel.SetActive (true);
				AdsScript.ShowAdOnLevelFail ();
				// Hides this object's child named Controll, as onPauseClick does, before muting
				// audio.
				transform.FindChild ("Controll").gameObject.SetActive (false);
				AudioListener.volume = 0;
				// A scale of 0.001 almost stops physics and makes each later WaitForSeconds(1)
				// last about 1000 real seconds, which effectively freezes the countdown.
				Time.timeScale = 0.001f;
			}
		}
	}
	/// <summary>
	/// Pauses with the same near-zero scale, hidden Controll child and muted audio as the fail
	/// state; onResumeClick reverses each of these.
	/// </summary>
	public void onPauseClick()
	{
		levelPausePannel.SetActive (true);
		transform.FindChild ("Controll").gameObject.SetActive (false);
		Time.timeScale = 0.001f;
		AdsScript.ShowAdOnLevelCompleteOrPause ();
		AudioListener.volume = 0;
	}
	public void onResumeClick()
	{
		levelPausePannel.SetActive (false);
		transform.FindChild ("Controll").gameObject.SetActive (true);
		// Restores the gameplay sound level rather than 1, matching Start.
		AudioListener.volume = PlayerPrefs.GetFloat ("soundControll", 1);
		Time.timeScale = 1;
	}
	public void onRestartClick()
	{
		// Time.timeScale and AudioListener.volume are global and outlast the scene load, so both
		// are restored before reloading; Awake then sets up the same saved level again.
		Time.timeScale = 1;
		AudioListener.volume = PlayerPrefs.GetFloat ("soundControll", 1);
		SceneManager.LoadScene ("GamePlay");
	}
	public void onExit()
	{
		// Menu scenes use the saved music level as the listener volume.
		AudioListener.volume = PlayerPrefs.GetFloat ("musicControll", 1);
		Time.timeScale = 1;
		SceneManager.LoadScene ("LoadingScene");
		// LoadScene completes on a later frame, so this assignment still runs; the flag is static
		// and keeps its value in the next scene.
		IsSplashShow = true;
	}
	public void onNextLevel()
	{
		Time.timeScale = 1;
		// Makes the menu open straight onto car selection; the level key is left unchanged here.
		mainMenu.isNext = true;
		AudioListener.volume = PlayerPrefs.GetFloat ("musicControll", 1);
		SceneManager.LoadScene ("mainMenu");
	}

	/// <summary>
	/// StopCoroutine with a string stops only coroutines started with that same string, here the
	/// countdown from Awake.
	/// </summary>
	public void stopCoroutine()
	{
		StopCoroutine ("setTime");
	}
	/// <summary>
	/// Maps the control code saved by the menu: 0 uses the accelerometer, 2 the steering wheel and
	/// 1 neither. A missing key counts as 0, and any other code leaves RCC_Settings as it was.
	/// </summary>
	private void checkControll()
	{
		if (PlayerPrefs.GetInt ("controll", 0) == 0) 
		{
			RCC_Settings.Instance.useAccelerometerForSteering = true;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
		} 
		else if (PlayerPrefs.GetInt ("controll") == 1) 
		{
			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
		} 
		else if (PlayerPrefs.GetInt ("controll") == 2) 
		{
			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = true;
		}
	}

	/// <summary>
	/// Indexed by the saved level number 0 to 19; each entry needs a child named position that
	/// gives the spawn pose.
	/// </summary>
	public GameObject[]levels;
	/// <summary>
	/// Indexed by carID in the menu's carousel order.
	/// </summary>
	public GameObject []Car;
	public GameObject levelPausePannel,levelFailPannel;
	public Text timerPannel;
	public static bool IsSplashShow;
	/// <summary>
	/// Static, so the value is shared and persists across scene loads until Awake sets it for a
	/// level.
	/// </summary>
	public static int time = 0;

}
