// Stand-in for the ad service: each call prints which ad it would show or remove, and nothing more.
public static class AdsScript
{
	public static void ShowStartApp () { Ad ("show start app"); }
	public static void ShowAllSmallBottomAds () { Ad ("show all small bottom"); }
	public static void ShowAllSmallTopAds () { Ad ("show all small top"); }
	public static void ShowSmallTopLeftNativeAdd () { Ad ("show small top left native"); }
	public static void ShowLargeBottomRight () { Ad ("show large bottom right"); }
	public static void ShowAdOnLevelFail () { Ad ("show level fail"); }
	public static void ShowAdOnLevelCompleteOrPause () { Ad ("show level complete or pause"); }
	public static void RemoveBothBottomNativeSmallAds () { Ad ("remove both bottom native small"); }
	public static void RemoveTopNativeRightSmallAds () { Ad ("remove top native right small"); }
	public static void RemoveLargeBottomRight () { Ad ("remove large bottom right"); }
	public static void RemoveBottomNativeLeftSmallAds () { Ad ("remove bottom native left small"); }

	static void Ad (string what)
	{
		System.Console.WriteLine ("ad: " + what);
	}
}
