/*
 * Drives the menu scene: Start restores saved volumes, balance, control type and unlocked levels
 * from PlayerPrefs, and button handlers switch panels. A car carousel tells which car is shown by
 * which of the objects named Car_1, Car_2 or Car_3 is active. It saves that as carID and lets the
 * two paid cars be bought from Score. Choosing an unlocked level saves its index as level and runs
 * a coroutine that calls the ad helpers, then loads GamePlay, where playUI reads these keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using iTSMain;

public class mainMenu : MonoBehaviour
{
	void Start()
	{
		
		musicVolume.value = PlayerPrefs.GetFloat ("musicControll", 1);
		soundVolume.value = PlayerPrefs.GetFloat ("soundControll", 1);
		// The balance label shows 500 when Score was never saved; buyCar's first check reads the
		// same key with a default of 0.
		blance.text = PlayerPrefs.GetInt ("Score",500).ToString ();
		openStartPanel ();
		controll ();
		// Gameplay can leave Time.timeScale at 0.001, and the value is global across scene loads;
		// loadLevel's WaitForSeconds runs on scaled time, so without this reset the loading wait
		// would stretch about a thousandfold.
		Time.timeScale = 1;
		// levelNum counts unlocked levels and defaults to 1; with 3, locks 0 to 2 are hidden and
		// selectLevel accepts ids 0 to 2.
		unlockedLevels = PlayerPrefs.GetInt ("levelNum", 1);
		for (int i = 0; i <= unlockedLevels; i++) 
		{
			// Only indices below unlockedLevels are touched, so the last pass of the loop
			// (i == unlockedLevels) never reads locks[unlockedLevels].
			if (unlockedLevels > i) 
			{
				locks [i].SetActive (false);
			}
		}

	}
	void Update()
	{
		
	}
	public void selectLevel(int id)
	{
		// Locked levels are ignored silently; the chosen index reaches playUI.Awake through the
		// level key.
		if (id < unlockedLevels) 
		{
			PlayerPrefs.SetInt ("level", id);
			StartCoroutine ("loadLevel");
		}
	}

	public void lowblanceErrorOk()
	{
		lowBlanceError.SetActive (false);
	}
	public void buyCarConfirmation()
	{
		confirmationPanel.SetActive (true);
	}
	public void buyCarYes()
	{
		confirmationPanel.SetActive (false);
		buyCar ();
	}
	public void buyCarNo()
	{
		confirmationPanel.SetActive (false);
	}
	public void buyCar()
	{
		// GameObject.Find returns only active objects, so the block for the car currently on
		// display is the one that acts.
		if (GameObject.Find ("Car_2")) 
		{
			// price_2 and price_3 are written by selectCarNext and selectCarPre when those cars
			// come into view. Example: Score 6000 with price 5000 leaves 1000 and marks car_2
			// owned with the value 2.
			if (PlayerPrefs.GetInt ("Score", 0) >= PlayerPrefs.GetInt ("price_2")) 
			{
				PlayerPrefs.SetInt ("Score", (PlayerPrefs.GetInt ("Score") - PlayerPrefs.GetInt ("price_2")));
				blance.text = PlayerPrefs.GetInt ("Score",500).ToString ();
				selectButton.SetActive (true);
				locker.SetActive (false);
				buyButton.SetActive (false);
				pricePanel.SetActive (false);
				PlayerPrefs.SetInt ("car_2", 2);
			}
			else
			{
				lowBlanceError.SetActive (true);
			}
		}
		if (GameObject.Find ("Car_3")) 
		{
			print (PlayerPrefs.GetInt ("Score"));
			if (PlayerPrefs.GetInt ("Score") >= PlayerPrefs.GetInt ("price_3")) 
			{
				print ("car 3");
				PlayerPrefs.SetInt ("Score", (PlayerPrefs.GetInt ("Score") - PlayerPrefs.GetInt ("price_3")));
				blance.text = PlayerPrefs.GetInt ("Score",500).ToString ();
				selectButton.SetActive (true);
				locker.SetActive (false);
				pricePanel.SetActive (false);
				buyButton.SetActive (false);
				PlayerPrefs.SetInt ("car_3", 3);
			}
			else
			{
				lowBlanceError.SetActive (true);
			}
		}
	}
	/// <summary>
	/// Sets the shared select, lock and buy widgets for whichever car is active: Car_1 is always
	/// selectable, and Car_2 or Car_3 become selectable only once their ownership key holds 2 or 3.
	/// </summary>
	void checkCarActive()
	{
		if (GameObject.Find ("Car_3")) 
		{
			if (PlayerPrefs.GetInt ("car_3") == 3) 
			{
				selectButton.SetActive (true);
				locker.SetActive (false);
				buyButton.SetActive (false);
			}
			else
			{
				selectButton.SetActive (false);
				locker.SetActive (true);
				buyButton.SetActive (true);
			}
		}
		if (GameObject.Find ("Car_2")) 
		{
			if (PlayerPrefs.GetInt ("car_2") == 2)
			{
				selectButton.SetActive (true);
				locker.SetActive (false);
				buyButton.SetActive (false);
			}
			else
			{
				selectButton.SetActive (false);
				locker.SetActive (true);
				buyButton.SetActive (true);
			}
		}
		if (GameObject.Find ("Car_1")) 
		{
			selectButton.SetActive (true);
		}
	}
	void openStartPanel()
	{
		// isNext is static, so it survives the scene load from playUI.onNextLevel; it is cleared
		// here so a later visit opens the main panel.
		if(isNext == true)
		{
			isNext = false;
			carSelectPanel.SetActive (true);
			mainMenuPannel.SetActive (false);
		}
		else
		{	
			mainMenuPannel.SetActive (true);
		}
	}
	/// <summary>
	/// Shows the loading panel, then spaces the ad calls with waits of 1, 2 and 2 seconds, about 5
	/// seconds in all at a time scale of 1, before loading GamePlay.
	/// </summary>
	IEnumerator loadLevel()
	{
		LoadingPannel.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		AdsScript.ShowStartApp ();
		yield return new WaitForSeconds(2.0f);
		AdsScript.ShowAllSmallBottomAds ();
		yield return new WaitForSeconds(2.0f);
		AdsScript.RemoveBothBottomNativeSmallAds ();
		AdsScript.RemoveTopNativeRightSmallAds ();
		AdsScript.RemoveLargeBottomRight ();
		AdsScript.ShowSmallTopLeftNativeAdd ();
		SceneManager.LoadScene ("GamePlay");
	}
	public void onOtherClick()
	{
		otherPanel.SetActive (true);
	}
	public void onOtherClickBack()
	{
		otherPanel.SetActive (false);

	}
	public void moreGame()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=VALSARIA+5");
	}
	public void onPlayClick()
	{
		mainMenuPannel.SetActive (false);
		carSelectPanel.SetActive (true);
		AdsScript.ShowAllSmallTopAds ();
		AdsScript.RemoveTopNativeRightSmallAds ();
		AdsScript.RemoveLargeBottomRight ();
	}
	public void onBackClick()
	{
		carSelectPanel.SetActive (true);
		levelSelectPannel.SetActive (false);
		AdsScript.ShowStartApp ();
		AdsScript.RemoveBottomNativeLeftSmallAds();
	}
	public void onSettingBackClick()
	{
		PlayerPrefs.SetFloat ("musicControll", musicVolume.value);
		PlayerPrefs.SetFloat ("soundControll", soundVolume.value);
		carSelectPanel.SetActive (true);
		settingPanel.SetActive (false);
	}
	public void onQuit()
	{
		quitPanel.SetActive (true);
	}
	public void onQuitClose()
	{
		quitPanel.SetActive (false);
	}
	public void QuitGame()
	{

		Application.Quit ();
	}

	public void OnsettingClick()
	{
		carSelectPanel.SetActive (false);
		settingPanel.SetActive (true);
		AdsScript.RemoveBothBottomNativeSmallAds ();
	}
	public void onSelectCar()
	{
		carSelectPanel.SetActive (false);
		levelSelectPannel.SetActive (true);
		AdsScript.ShowAllSmallTopAds ();
		AdsScript.ShowLargeBottomRight ();
	}

	public void onSelectCarBack()
	{
		mainMenuPannel.SetActive (true);
		carSelectPanel.SetActive (false);
		AdsScript.ShowStartApp ();
	}
	/// <summary>
	/// Moves the carousel forward from Car_1 to Car_2 to Car_3 and back to Car_1, storing carID as
	/// the index of the car now shown; the else-if chain keeps it to one step per call even though
	/// the newly activated car would also be found.
	/// </summary>
	public void selectCarNext()
	{
		if (GameObject.Find ("Car_1")) 
		{
			car [0].SetActive (false);
			car [1].SetActive (true);
			PlayerPrefs.SetInt ("price_2", 5000);
			PlayerPrefs.SetInt ("carID", 1);
			if (PlayerPrefs.GetInt ("car_2") != 2) 
			{
				pricePanel.SetActive (true);
			} 
			else 
			{
				pricePanel.SetActive (false);
			}
			carPrice.text = "$ " + "5000";
			checkCarActive ();
		} 
		else if (GameObject.Find ("Car_2")) 
		{
			car [1].SetActive (false);
			car [2].SetActive (true);
			PlayerPrefs.SetInt ("carID", 2);
			PlayerPrefs.SetInt ("price_3", 7500);
			if (PlayerPrefs.GetInt ("car_3") != 3) 
			{
				pricePanel.SetActive (true);
			}
			else
			{
				pricePanel.SetActive (false);
			}
			carPrice.text = "$ " + "7500";
			checkCarActive ();
		} 
		else if (GameObject.Find ("Car_3")) 
		{
			car [2].SetActive (false);
			car [0].SetActive (true);
			pricePanel.SetActive (false);
			locker.SetActive (false);
			selectButton.SetActive (true);
			buyButton.SetActive (false);
			PlayerPrefs.SetInt ("carID", 0);
			checkCarActive ();
		}
	}
	/// <summary>
	/// Steps the carousel backward from Car_1 to Car_3 to Car_2 to Car_1, with the same price and
	/// ownership handling as selectCarNext.
	/// </summary>
	public void selectCarPre()
	{
		if (GameObject.Find ("Car_1")) 
		{
			car [0].SetActive (false);
			car [2].SetActive (true);
			PlayerPrefs.SetInt ("carID", 2);
			PlayerPrefs.SetInt ("price_3", 7500);
			if (PlayerPrefs.GetInt ("car_3") != 3) 
			{
				pricePanel.SetActive (true);
			}
			else
			{
				pricePanel.SetActive (false);
			}
			carPrice.text = "$ " + "7500";
			checkCarActive ();
		} 
		else if (GameObject.Find ("Car_2")) 
		{
			car [1].SetActive (false);
			car [0].SetActive (true);
			PlayerPrefs.SetInt ("carID", 0);
			pricePanel.SetActive (false);
			selectButton.SetActive (true);
			buyButton.SetActive (false);
			locker.SetActive (false);
			checkCarActive ();
		} 
		else if (GameObject.Find ("Car_3")) 
		{
			car [2].SetActive (false);
			car [1].SetActive (true);
			PlayerPrefs.SetInt ("carID", 1);
			PlayerPrefs.SetInt ("price_2", 5000);
			if (PlayerPrefs.GetInt ("car_2") != 2) 
			{
				pricePanel.SetActive (true);
			}
			else
			{
				pricePanel.SetActive (false);
			}
			carPrice.text = "$ " + "5000";
			checkCarActive ();
		}
	}
		
	/// <summary>
	/// Cycles the visible control option from steering to tilt to button and stores the code of the
	/// option now shown: 0 tilt, 1 button, 2 steering. These are the same codes that controll and
	/// playUI.checkControll read.
	/// </summary>
	public void OnControllSelectnext()
	{
		if (GameObject.Find ("steering")) 
		{
			steering.SetActive (false);
			tilt.SetActive (true);
			PlayerPrefs.SetInt ("controll", 0);
		}
		else if (GameObject.Find ("tilt")) 
		{
			tilt.SetActive (false);
			button.SetActive (true);
			PlayerPrefs.SetInt ("controll", 1);
		}
		else if (GameObject.Find ("button")) 
		{
			button.SetActive (false);
			steering.SetActive (true);
			PlayerPrefs.SetInt ("controll", 2);
		}

	}
	/// <summary>
	/// Same cycle in reverse order, keeping the stored code matched to the visible option.
	/// </summary>
	public void OnControllSelectnextback()
	{
		if (GameObject.Find ("steering")) 
		{
			steering.SetActive (false);
			button.SetActive (true);
			PlayerPrefs.SetInt ("controll", 1);
		}
		else if (GameObject.Find ("tilt")) 
		{
			tilt.SetActive (false);
			steering.SetActive (true);
			PlayerPrefs.SetInt ("controll", 2);
		}
		else if (GameObject.Find ("button")) 
		{
			button.SetActive (false);
			tilt.SetActive (true);
			PlayerPrefs.SetInt ("controll", 0);
		}
	}
	/// <summary>
	/// Shows the option for the saved code, tilt when none was saved; any other code leaves all
	/// three as they are.
	/// </summary>
	void controll()
	{
		if (PlayerPrefs.GetInt ("controll", 0) == 0) 
		{
			tilt.SetActive (true);
			button.SetActive (false);
			steering.SetActive (false);

		} 
		else if (PlayerPrefs.GetInt ("controll") == 1) 
		{
			tilt.SetActive (false);
			button.SetActive (true);
			steering.SetActive (false);

		} 
		else if (PlayerPrefs.GetInt ("controll") == 2) 
		{
			tilt.SetActive (false);
			button.SetActive (false);
			steering.SetActive (true);
		}
	}
	/// <summary>
	/// Lock overlays indexed by level; entry i is hidden when level i is unlocked.
	/// </summary>
	public GameObject[]locks;
	public GameObject mainMenuPannel;
	public GameObject carSelectPanel;
	public GameObject levelSelectPannel;
	public GameObject settingPanel;
	public GameObject LoadingPannel;
	public GameObject otherPanel;
	public GameObject confirmationPanel;
	public GameObject lowBlanceError;
	public GameObject quitPanel;
	/// <summary>
	/// Carousel cars in the order Car_1, Car_2, Car_3, so the index matches the carID saved for
	/// playUI.
	/// </summary>
	public GameObject[]car;
	public GameObject button,steering,tilt;
	public Slider musicVolume,soundVolume;
	public Text blance;
	public Text carPrice;
	public static bool isNext;
	public GameObject locker;
	public GameObject pricePanel;
	public GameObject  selectButton,buyButton;
	int unlockedLevels;
}
