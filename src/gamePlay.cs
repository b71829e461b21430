using UnityEngine;

public class gamePlay : MonoBehaviour
{
	/// <summary>
	/// Called by passengerMoveAndSite when the passenger reaches the car: he gets in, and the
	/// drop-off passenger starts walking to the destination.
	/// </summary>
	public void destroy()
	{
		Destroy (passenger);
		dropPassenger.SetActive (true);
	}
	/// <summary>
	/// Called by passengerDrop at the destination. The timer stops, the next level is unlocked and
	/// each second left is worth 10 coins; the screen is frozen as on a fail until onNextLevel.
	/// </summary>
	public void levelComplete()
	{
		playUI play = UI.GetComponent<playUI> ();
		play.stopCoroutine ();
		levelCompletePannel.SetActive (true);
		// "levelNum" is never lowered by replaying an early level, nor raised past the last level.
		int unlocked = System.Math.Min (PlayerPrefs.GetInt ("level") + 2, play.levels.Length);
		if (unlocked > PlayerPrefs.GetInt ("levelNum", 1)) 
		{
			PlayerPrefs.SetInt ("levelNum", unlocked);
		}
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score", 500) + playUI.time * 10);
		AdsScript.ShowAdOnLevelCompleteOrPause ();
		UI.transform.FindChild ("Controll").gameObject.SetActive (false);
		AudioListener.volume = 0;
		Time.timeScale = 0.001f;
	}
	public GameObject passenger,dropPassenger;
	public GameObject levelCompletePannel;
	public GameObject UI;
}
