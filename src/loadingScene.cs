using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingScene : MonoBehaviour
{
	/// <summary>
	/// playUI.onExit sets IsSplashShow, so the splash shows only on the first start and the menu
	/// loads at once after that.
	/// </summary>
	void Start()
	{
		if (playUI.IsSplashShow) 
		{
			SceneManager.LoadScene ("mainMenu");
		}
		else
		{
			StartCoroutine ("showSplash");
		}
	}
	IEnumerator showSplash()
	{
		splash.SetActive (true);
		yield return new WaitForSeconds (3.0f);
		SceneManager.LoadScene ("mainMenu");
	}
	public GameObject splash;
}
