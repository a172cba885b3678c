/*
 * Drives the boat selection screen, where the player steps through boats at indices 0 to 5 with
 * arrow buttons. For the current index, it reads the PlayerPrefs keys "Car"+index and "TotalCoins"
 * and the CarPrice array to decide which of Play, Watch Video, Buy or the YouTube button is shown.
 * The shared countBoat field ties the screen together: arrow clicks change it, then move the
 * camera through CameraLerp, refresh the buttons with CallDebug and swap which shipsInfo panel is
 * active. Unlock actions write PlayerPrefs and then call CallDebug so the screen matches the
 * stored state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

public class BoatSelectionPageHandler : MonoBehaviour {

	//singlton
	private static BoatSelectionPageHandler _instance = null;
	/// <summary>
	/// Returns the cached instance, and searches the scene for one only while none is cached.
	/// </summary>
	public static BoatSelectionPageHandler Instance
	{
		get{
			
			if(_instance == null){
				_instance = FindObjectOfType (typeof(BoatSelectionPageHandler)) as BoatSelectionPageHandler;
			}
			
			return _instance;
		}
		set{
			_instance = value;
		}
	}
	//End
	public Button BTN_RIGHT;
	public Button BTN_LEFT;
	public GameObject WatchVideoBtn, OrLabel, PlayBtn, YouTube, BuyCar, UnlockAllTractor;
	public Text TotalCoins;
	public int[] CarPrice;
	public Text TEXT_WATCHUNLOCK, BuyCarTex;
	/* list of ships and info */
	public GameObject[] shipsInfo;
	public GameObject StorePage, ShipSelectionPage,RatePopup;
	/// <summary>
	/// Order matters: countBoat is loaded from CarIndex just before CallDebug, the camera move and
	/// SetShipInfo, all of which read it. The airplane sound repeats every 12 seconds from the
	/// start.
	/// </summary>
	void Start()
	{
		RatePopup.SetActive (false);
		int val = PlayerPrefs.GetInt ("RateCount");
		// The rate popup appears 3 seconds in only when the stored count is 2, 5, 7 or 9.
		if (val == 2 || val == 5 || val == 7 || val == 9) 
		{
			Invoke ("ShowRateUsPopUp", 3);
		}

		InvokeRepeating ("AirPlaneSound", 0f, 12f);
		ShipSelectionPage.SetActive (true);
		StorePage.SetActive (false);
		TotalCoins.text = PlayerPrefs.GetInt ("TotalCoins").ToString ();
		CheckVideoCounter();
		// This runs before countBoat is loaded, so it acts on index 0, the field's initial value.
		WatchVideoToUnlockShip ();
		countBoat = PlayerPrefs.GetInt("CarIndex");
		CallDebug();
		CameraLerp.Instance.At_FirstTruck (countBoat);
		SetShipInfo ();
	}
	int val;
	public void ShowRateUsPopUp()
	{
		RatePopup.SetActive (true);
	}
	public void RateUs()
	{
		// Storing 10 matches none of the values Start checks, so the popup is not scheduled again.
		PlayerPrefs.SetInt ("RateCount", 10);
		RatePopup.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app");
	}
	public void RateClose()
	{
		RatePopup.SetActive (false);
	}
	void AirPlaneSound()
	{
		if (AudioManager.Instance)
		{
			AudioManager.Instance.PlaySound("AirPlane");
		}
	}
	private void CheckVideoCounter()
	{
		if (PlayerPrefs.HasKey ("SetVideoCounter")) {
		}
	}
	private static Dictionary<string, int> bo;
	/// <summary>
	/// Refreshes every button and label for the boat at countBoat. The "Car"+index value is the
	/// number of videos still needed. Below 4, Play shows, or the YouTube button instead for index
	/// 1 while "YouTube" is 0. At 4 or more, Watch Video, the separator and Buy show. For example,
	/// Car2 = 5 shows "WATCH 5 VIDEOS TO UNLOCK", and two watches bring it to 3, which shows Play.
	/// </summary>
	public void CallDebug()
	{
		if (PlayerPrefs.GetInt ("UnlockAllTractors") == 0) {
			UnlockAllTractor.SetActive (true);
		} 
		else {
			UnlockAllTractor.SetActive (false);
		}
		int videos = PlayerPrefs.GetInt ("Car" + countBoat);
		// The plural wording is used only above 1 video.
		if (videos > 1) {
			TEXT_WATCHUNLOCK.text = "WATCH " + PlayerPrefs.GetInt ("Car" + countBoat).ToString () + " VIDEOS TO UNLOCK ";
		} else {
			TEXT_WATCHUNLOCK.text = "WATCH " + PlayerPrefs.GetInt ("Car" + countBoat).ToString () + " VIDEO TO UNLOCK";
		}
		// CarPrice needs an entry for every index countBoat can reach, 0 to 5.
		BuyCarTex.text = CarPrice[countBoat].ToString ();
		TotalCoins.text = PlayerPrefs.GetInt ("TotalCoins").ToString ();
		int val = PlayerPrefs.GetInt ("Car" + countBoat);
		if (val < 4) {
			WatchVideoBtn.SetActive (false);
			OrLabel.SetActive (false);
			if (countBoat == 1 && PlayerPrefs.GetInt ("YouTube") == 0) {
				YouTube.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				YouTube.SetActive (false);
				PlayBtn.SetActive (true);
			}
			BuyCar.SetActive (false);
		} else {
			WatchVideoBtn.SetActive (true);
			OrLabel.SetActive (true);
			PlayBtn.SetActive (false);
			BuyCar.SetActive (true);
			YouTube.SetActive (false);
		}
	}

	public void UnlockSecondShip()
	{
		// Setting Car1 to 0 and YouTube to 1 makes CallDebug show Play instead of the YouTube
		// button for boat 1 before the page opens.
		PlayerPrefs.SetInt ("Car1", 0);
		PlayerPrefs.SetInt ("YouTube", 1);
		CallDebug ();
		Application.OpenURL ("https://www.youtube.com/channel/UC0000000000000000000000/featured?sub_confirmation=1");
	}

	/* watch video to unlock ship */
	public void WatchVideoToUnlockShip()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
		// Each call lowers the current boat's remaining count by one, with no lower bound, then
		// refreshes the buttons.
		int val = PlayerPrefs.GetInt ("Car" + countBoat);
		val = val - 1;
		PlayerPrefs.SetInt ("Car" + countBoat, val );
		CallDebug ();
	}

	public void BuyCarByCoins()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
		int coins = PlayerPrefs.GetInt ("TotalCoins");
		// When the coins cover the price, the price is deducted and the boat's count is set to 0
		// so it unlocks; otherwise the store page opens.
		if (coins >= CarPrice[countBoat]){
			// Buy 
			coins = coins - CarPrice[countBoat];
			PlayerPrefs.SetInt("TotalCoins", coins);
			PlayerPrefs.SetInt ("Car" + countBoat, 0);
			CallDebug ();
		} else {
			// Not Buy anything will appear
			StorePage.SetActive(true);
		}
	}

	/// <summary>
	/// Zeroes the counts for indices 1 to 6 and sets the flag that CallDebug reads to hide this
	/// offer.
	/// </summary>
	public void UnlockAllTractors()
	{
		PlayerPrefs.SetInt ("Car" + 1, 0);
		PlayerPrefs.SetInt ("Car" + 2, 0);
		PlayerPrefs.SetInt ("Car" + 3, 0);
		PlayerPrefs.SetInt ("Car" + 4, 0);
		PlayerPrefs.SetInt ("Car" + 5, 0);
		PlayerPrefs.SetInt ("Car" + 6, 0);
		PlayerPrefs.SetInt ("UnlockAllTractors", 1);
		CallDebug ();
	}

	void Update()
	{
		// Each frame, hides the arrow that would step past either end of the 0 to 5 range; the
		// click handlers show both arrows again when moving inward.
		if (countBoat >= 5) {
			BTN_RIGHT.gameObject.SetActive (false);
			BTN_LEFT.gameObject.SetActive (true);
		}
		if (countBoat <= 0) {
			BTN_LEFT.gameObject.SetActive (false);
			BTN_RIGHT.gameObject.SetActive (true);
		}
	}
	public void SetCarIndex()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
		// Saves the chosen index so the next scene and the next visit here start from it.
		PlayerPrefs.SetInt ("CarIndex", countBoat);
		Application.LoadLevel ("LevelSelection");
	}
	int countBoat = 0 ;

	public void OnClick (string _click)
	{
		StartCoroutine(ieOnClick(_click));
	}

	/// <summary>
	/// Plays the click sound, then waits 0.1 seconds before acting on the button.
	/// </summary>
	private IEnumerator ieOnClick(string _click) {
		AudioManager.Instance.PlaySound ("Button_Click");
		yield return new WaitForSeconds(0.1f);
		OnClickComplete (_click);
	}

	void SetShipInfo()
	{
		// Only activates a panel; the arrow clicks deactivate the previous one.
		shipsInfo [countBoat].SetActive (true);
	}
	public void BtnStorePage()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
		StorePage.SetActive (true);
	}

	public void BtnStorePageBack()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
		StorePage.SetActive (false);
	}

	public void NoAdd()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
	}

	public void UnlockShips()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
	}
	public void UnlockLevels()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
	}

	public void UnlockShipsnlevels()
	{
		AudioManager.Instance.PlaySound ("Button_Click");
	}

	void OnClickComplete(string _click)
	{
		switch (_click)
		{
		case "BTN_WATCHVIDEO":
			Debug.Log("BTN_WATCHVIDEO");
				break;

		case "BTN_MOREGAMES":
			Debug.Log("BTN_MOREGAMES");
			break;
		case "BTN_UNLOCKALLBOATS":
			Debug.Log("BTN_UNLOCKALLBOATS");
			break;

		case "BTN_BACK":
			Debug.Log("BTN_BACK");
			Application.LoadLevel("MainMenu");
			break;

		case "BTN_STORE":
			Debug.Log("In");
			break;

		case "BTN_RARROW":
			// Moves right only below 5, then turns on the new panel and turns off the one left
			// behind.
			if(countBoat < 5){
				countBoat++;
				BTN_RIGHT.gameObject.SetActive (true);
				BTN_LEFT.gameObject.SetActive (true);
				CameraLerp.Instance.At_FirstTruck (countBoat);
				CallDebug ();
				shipsInfo [countBoat].SetActive (true);
				shipsInfo [countBoat - 1].SetActive (false);
			}
			break;

		case "BTN_LARROW":
			// Moves left only above 0, mirroring the right arrow, and hides the panel at the old,
			// higher index.
			if(countBoat > 0){
				countBoat--;
				BTN_RIGHT.gameObject.SetActive (true);
				BTN_LEFT.gameObject.SetActive (true);
				CameraLerp.Instance.At_FirstTruck (countBoat);
				CallDebug ();
				shipsInfo [countBoat].SetActive (true);
				shipsInfo [countBoat + 1].SetActive (false);
			}
			break;
		}
	}
}
