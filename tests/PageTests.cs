/*
 * Drives the boat selection page through the example's scene builder and player loop, then checks
 * what the page left in the save file, the shown objects, texts, camera and printed lines. Each
 * test starts with Open, which writes the save file, sends console output to this test's writer
 * and runs one second, so Start and the first timed calls have happened. Click and Program.Run
 * then advance the loop a second per click, so camera moves and delayed calls finish before
 * anything is asserted.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// one class: the tests run one at a time over the engine's shared state
public class PageTests
{
	/// <summary>
	/// Collects everything the stub prints (sounds, urls, level loads) once Open has made it the
	/// console; Printed and the Contains checks read it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	BoatSelectionPageHandler page;

	// opens the page from a fresh save and lets a second pass
	void Open(string prefs)
	{
		File.WriteAllText("PlayerPrefs.txt", prefs);
		Console.SetOut(output);
		page = Program.Open();
		Program.Run(1);
	}

	void Click(string button, int times = 1)
	{
		for (int click = 0; click < times; click++)
		{
			page.OnClick(button);
			Program.Run(1);
		}
	}

	/// <summary>
	/// Indexes of the boats whose info object is active; a single entry means exactly one boat is
	/// shown.
	/// </summary>
	int[] Shown() => Enumerable.Range(0, 6).Where(boat => page.shipsInfo[boat].activeSelf).ToArray();

	/// <summary>
	/// Only x is compared, within 0.1, since the example's camera positions differ only in x (boat
	/// 3 sits at x = 12).
	/// </summary>
	static bool CameraAt(int boat) => Math.Abs(CameraLerp.Instance.transform.position.x - CameraLerp.Instance.Boat_CamPos[boat].transform.position.x) < 0.1;

	/// <summary>
	/// Counts whole-line matches by splitting, so two printed "sound: AirPlane" lines give three
	/// pieces and a count of 2.
	/// </summary>
	int Printed(string line) => output.ToString().Split(line + Environment.NewLine).Length - 1;

	[Fact]
	public void OpeningShowsTheSavedCoinsAndBoat()
	{
		// BuyCarTex is expected to show 2000, the example's CarPrice for boat 3.
		Open("TotalCoins=750\nCarIndex=3\n");
		Assert.Equal("750", page.TotalCoins.text);
		Assert.Equal("2000", page.BuyCarTex.text);
		Assert.Equal(new[] { 3 }, Shown());
		Assert.True(CameraAt(3) && page.ShipSelectionPage.activeSelf);
		Assert.False(page.StorePage.activeSelf || page.RatePopup.activeSelf);
	}

	[Fact]
	public void ArrowsStepOneBoatAtATimeAndStopAtTheEnds()
	{
		Open("CarIndex=4\n");
		page.OnClick("BTN_RARROW");
		// After only 0.05 s boat 4 is still the one shown, so the switch is expected to wait for
		// part of the following second.
		Program.Run(0.05f);
		Assert.Equal(new[] { 4 }, Shown());
		Click("BTN_RARROW");
		Assert.Equal(new[] { 5 }, Shown());
		Assert.True(CameraAt(5) && !page.BTN_RIGHT.gameObject.activeSelf);
		// Six left clicks from boat 5 reach boat 0 with one to spare, which checks that the left
		// end holds.
		Click("BTN_LARROW", 6);
		Assert.Equal(new[] { 0 }, Shown());
		Assert.True(CameraAt(0) && page.BTN_RIGHT.gameObject.activeSelf && !page.BTN_LEFT.gameObject.activeSelf);
	}

	[Fact]
	public void LockedBoatCountsDownTheVideosUntilPlayShows()
	{
		Open("Car2=4\nCar3=1\n");
		Click("BTN_RARROW", 2);
		// The expected wording differs by more than the number: the plural form ends in a space
		// and the singular form does not.
		Assert.Equal("WATCH 4 VIDEOS TO UNLOCK ", page.TEXT_WATCHUNLOCK.text);
		Assert.Equal("1000", page.BuyCarTex.text);
		Assert.True(page.WatchVideoBtn.activeSelf && page.OrLabel.activeSelf && page.BuyCar.activeSelf);
		Assert.False(page.PlayBtn.activeSelf);
		page.WatchVideoToUnlockShip();
		Assert.True(page.PlayBtn.activeSelf);
		Assert.False(page.WatchVideoBtn.activeSelf || page.BuyCar.activeSelf);
		Click("BTN_RARROW");
		Assert.Equal("WATCH 1 VIDEO TO UNLOCK", page.TEXT_WATCHUNLOCK.text);
	}

	[Fact]
	public void BuyingTakesThePriceOrOpensTheStore()
	{
		// 3000 coins buy boat 2 at 1000, leaving 2000; boat 5 costs 5000, so the store is expected
		// to open and the saved coins to stay at 2000.
		Open("TotalCoins=3000\nCar2=6\nCar5=6\n");
		Click("BTN_RARROW", 2);
		page.BuyCarByCoins();
		Assert.Equal("2000", page.TotalCoins.text);
		Assert.True(page.PlayBtn.activeSelf);
		Click("BTN_RARROW", 3);
		page.BuyCarByCoins();
		Assert.True(page.StorePage.activeSelf);
		Assert.Equal(2000, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Fact]
	public void SecondBoatUnlocksBySubscribing()
	{
		Open("");
		Click("BTN_RARROW");
		Assert.True(page.YouTube.activeSelf && !page.PlayBtn.activeSelf);
		page.UnlockSecondShip();
		Assert.True(page.PlayBtn.activeSelf && !page.YouTube.activeSelf);
		Assert.Contains("url: https://www.youtube.com/channel/", output.ToString());
	}

	[Fact]
	public void UnlockAllUnlocksEveryBoat()
	{
		Open("Car1=5\nCar2=5\nCar3=5\nCar4=5\nCar5=5\n");
		page.UnlockAllTractors();
		Assert.False(page.UnlockAllTractor.activeSelf);
		// Boat 0 has no key, and a missing key reads as 0 in the stub.
		Assert.All(Enumerable.Range(0, 6), boat => Assert.True(PlayerPrefs.GetInt("Car" + boat) < 4));
	}

	[Fact]
	public void PlaySavesTheBoatAndBackGoesToTheMenu()
	{
		Open("");
		Click("BTN_RARROW", 3);
		page.SetCarIndex();
		Assert.Equal(3, PlayerPrefs.GetInt("CarIndex"));
		Assert.Contains("level: LevelSelection", output.ToString());
		// The second Open rebuilds the scene, which the load of LevelSelection destroyed.
		Open("");
		Click("BTN_BACK");
		Assert.Contains("level: MainMenu", output.ToString());
	}

	[Fact]
	public void RatePopupShowsOnItsCountsAndCloses()
	{
		foreach (int count in new[] { 2, 5, 7, 9, 3 })
		{
			Open("RateCount=" + count);
			// The popup is expected to appear between 1.9 and 2.1 s after Open's own second, and
			// never for a count of 3.
			Program.Run(1.9f);
			Assert.False(page.RatePopup.activeSelf);
			Program.Run(0.2f);
			Assert.Equal(count != 3, page.RatePopup.activeSelf);
			if (count == 5)
				page.RateClose();
			else
				page.RateUs();
			Assert.False(page.RatePopup.activeSelf);
		}
		Assert.Equal(10, PlayerPrefs.GetInt("RateCount"));
		Assert.Contains("url: https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void AirplaneSoundsAtOpeningAndEveryTwelveSeconds()
	{
		Open("");
		Assert.Equal((1, 1), (Printed("sound: Button_Click"), Printed("sound: AirPlane")));
		Program.Run(12);
		Assert.Equal(2, Printed("sound: AirPlane"));
	}

	[Fact]
	public void StoreButtonsOnlyClick()
	{
		Open("TotalCoins=100\n");
		var saved = File.ReadAllText("PlayerPrefs.txt");
		// Clearing the output leaves only the lines printed by the six store calls below, one
		// click sound each.
		output.GetStringBuilder().Clear();
		page.BtnStorePage();
		Assert.True(page.StorePage.activeSelf);
		page.NoAdd();
		page.UnlockShips();
		page.UnlockLevels();
		page.UnlockShipsnlevels();
		page.BtnStorePageBack();
		Assert.False(page.StorePage.activeSelf);
		Assert.Equal(string.Concat(Enumerable.Repeat("sound: Button_Click" + Environment.NewLine, 6)), output.ToString());
		// An unchanged save file shows that none of the store buttons changed any saved value.
		Assert.Equal(saved, File.ReadAllText("PlayerPrefs.txt"));
	}
}
