using System;
using System.IO;
using Xunit;
using UnityEngine;

// Menus, music, the country map, the city levels map and the pre-level screen.
public class MenuTests
{
	static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
	static string Sprite(string name) { return Get<tk2dSprite>(name).spriteName; }
	static AudioSource Music() { return GameObject.FindGameObjectWithTag("Audio").audio; }
	static GameObject LevelData() { return GameObject.FindGameObjectWithTag("NextLevel"); }

	// Main menu's Play, then a tap on a level and its loading animation.
	static void PlayLevel(string level)
	{
		Host.Click("Play");
		Host.Click(level);
		Host.Wait(1.5f);
	}

	[Fact]
	public void MainMenuEscapeQuitsAndMusicButtonSwitchesMusic()
	{
		Host.Boot();
		Host.Click("Music");
		// Each tap toggles the saved string, the button sprite and the volume: off gives 0, on
		// gives 0.3.
		Assert.Equal("off", PlayerPrefs.GetString("music"));
		Assert.Equal("MusicOff", Sprite("Music"));
		Assert.Equal(0f, Music().volume);
		Host.Click("Music");
		Assert.Equal("MusicOn", Sprite("Music"));
		Assert.Equal(0.3f, Music().volume);
		Host.Escape();
		Assert.True(Application.quitRequested);
		Host.Load("LevelSelection");
		Host.Escape();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SoundWelcomesRatesAdsAndSwitchesToALevelTrack()
	{
		Host.Boot();
		AudioSource music = Music();
		Host.Wait(0.5f);
		Assert.Equal("GameMusic", music.clip.name);
		Assert.Contains(music.oneShots, c => c.name == "Hello");
		Assert.Contains(music.oneShots, c => c.name.StartsWith("Welcome"));
		Host.Click("No");
		Assert.False(Host.Find("MainScript").GetComponent<MainMenuScript>().menu.activeSelf);
		Host.Load("MainMenu");
		Host.Click("Yes");
		Assert.StartsWith("market://", Application.lastOpenedURL);
		Assert.Equal(1, PlayerPrefs.GetInt("isRated"));
		Assert.Null(GameObject.Find("RateMenu"));
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		Host.Click("CBJSTest");
		Host.Click("AFJSTest");
		Console.SetOut(console);
		Assert.Contains("ChartboostAndroid.showInterstitial", output.ToString());
		Assert.Contains("AppFlood.ShowInterstitial()", output.ToString());
		PlayerPrefs.SetInt("TehranTutorial", 3);
		PlayerPrefs.SetInt("isRated", 0);
		PlayLevel("Tehran1");
		// The pre-level screen stops the menu music; Start plays a track whose name begins with
		// Level.
		Assert.False(music.isPlaying);
		Host.Click("Start");
		Assert.StartsWith("Level", Music().clip.name);
		Assert.True(Music().isPlaying);
	}

	[Fact]
	public void OnLevelWasLoadedKeepsOneAudioObjectAndRestartsMenuMusic()
	{
		Host.Boot();
		AudioSource music = Music();
		Host.Click("Play");
		Host.Escape();
		Host.Wait(0.1f);
		// After leaving the map and coming back, exactly one Audio object remains, the same
		// instance, still playing.
		Assert.Single(GameObject.FindGameObjectsWithTag("Audio"));
		Assert.Same(music, Music());
		Assert.True(music.isPlaying);
		PlayerPrefs.SetInt("TehranTutorial", 3);
		PlayLevel("Tehran1");
		Assert.False(music.isPlaying);
		Host.Escape(); // back from the pre-level screen: the map's music again
		Assert.True(music.isPlaying);
		Host.Click("Tehran1");
		Host.Wait(1.5f);
		Host.Click("Start");
		Host.Load("TehranLevels");
		Assert.Equal("GameMusic", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void CountryTapSelectsItsCitiesCameraAndSoundAndBackdropTapDeselects()
	{
		Host.Boot();
		Host.Load("LevelSelection");
		LevelSelectionScript selection = Get<LevelSelectionScript>("LevelSelection");
		Host.Click("Turkey");
		// Turkey's tap selects nothing; Iran's selects it, brings Tehran forward to z -1, moves
		// the camera and plays IranSound on the second AudioSource. A tap on the Map backdrop
		// undoes the selection.
		Assert.Null(selection.selectedCountry);
		Host.Click("Iran");
		Assert.Same(Host.Find("Iran"), selection.selectedCountry);
		Assert.Equal(-1f, Host.Find("Tehran").transform.position.z);
		Assert.Equal(new Vector3(20, 30, -10), Host.Find("tk2dCamera").transform.position);
		AudioSource country = (AudioSource)Music().gameObject.GetComponents(typeof(AudioSource))[1];
		Assert.Equal("IranSound", country.clip.name);
		Assert.True(country.isPlaying);
		Host.Click("Map");
		Assert.Null(selection.selectedCountry);
		Assert.Equal(20f, Host.Find("Tehran").transform.position.z);
	}

	[Fact]
	public void PressTurningIntoADragIsReleasedAndBackButtonTextureFollowsThePress()
	{
		Host.Boot();
		Host.Load("LevelSelection");
		CamScroll scroll = Get<CamScroll>("CamScroll");
		Input.SetButton(true);
		Engine.Press(Host.ScreenPoint(Host.Find("Iran")));
		// The country sprite reads "2" while pressed; moving 220 px turns the press into a drag,
		// the sprite returns to "1" and the release selects nothing, with the camera moved right
		// by the leftward drag.
		Assert.Equal("2", Sprite("Iran"));
		Host.Touch(new Vector2(320, 480));
		Host.Touch(new Vector2(100, 480));
		Assert.Equal("1", Sprite("Iran"));
		Host.Touch(new Vector2(60, 480));
		Host.Wait(0.1f);
		Input.SetButton(false);
		Host.Release();
		Host.Wait(0.5f);
		Assert.Null(Get<LevelSelectionScript>("LevelSelection").selectedCountry);
		Assert.True(Host.Find("tk2dCamera").transform.position.x > 0);
		Input.SetButton(true);
		Input.mousePosition = Host.ScreenPoint(Host.Find("Back"));
		Engine.Press(Input.mousePosition);
		// Back shows its down texture while pressed; one frame after release restores it and loads
		// the main menu.
		Assert.Same(scroll.backtext_Down, scroll.currentTexture);
		Input.SetButton(false);
		Engine.Frame();
		Assert.Same(scroll.backtex, scroll.currentTexture);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CamScrollMovesPastThresholdAndClampsZoom()
	{
		Host.Boot();
		Host.Load("LevelSelection");
		CamScroll scroll = Get<CamScroll>("CamScroll");
		tk2dCamera camera = Get<tk2dCamera>("tk2dCamera");
		Host.Touch(new Vector2(320, 480));
		Host.Touch(new Vector2(440, 480));
		Host.Wait(0.2f);
		// A 120 px move is not yet a drag and the camera stays at 0; the moves on to 520 make it
		// one, and dragging right moves the camera left.
		Assert.False(scroll.bDidDrag);
		Assert.Equal(0f, camera.transform.position.x);
		Host.Touch(new Vector2(480, 480));
		Host.Touch(new Vector2(520, 480));
		Host.Wait(0.2f);
		Assert.True(scroll.bDidDrag);
		Assert.True(camera.transform.position.x < 0);
		Host.Release();
		// Each step spreads (or closes) the fingers by 40 px: the zoom follows them to its clamp.
		for (int i = 0; i <= 40; i++)
		{
			// d rises from 40 to 840 at i = 20, then falls: i = 21 gives 840 - 40 = 800 and i = 40
			// gives 40, so the zoom meets its upper clamp 1.5 on the way out and its lower clamp
			// 0.5 on the way back.
			float d = i <= 20 ? 40 + 40 * i : 840 - 40 * (i - 20);
			Host.Touch(new Vector2(320 - d / 2, 480), new Vector2(320 + d / 2, 480));
			Host.Wait(0.05f);
			if (i == 20)
				Assert.Equal(1.5f, camera.zoomScale);
		}
		Assert.Equal(0.5f, camera.zoomScale);
	}

	[Fact]
	public void CityMapShowsProgressAndATapLoadsTheLevel()
	{
		Host.Boot();
		Assert.True(Host.Drag("Play", 0, 300)); // let go away from it: no tap
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Click("Play");
		// On a fresh save the tutorial is ready and Tehran1 locked, the camera sits at y -300, and
		// a tap on the locked Tehran1 leaves the map loaded.
		Assert.Equal("readyCityUp", Sprite("TehranTutorial"));
		Assert.Equal("lockedCityUp", Sprite("Tehran1"));
		Assert.Equal(new Vector3(0, -300, -10), Host.Find("tk2dCamera").transform.position);
		Host.Click("Tehran1");
		Host.Wait(1.5f);
		Assert.Equal("TehranLevels", Application.loadedLevelName);
		Host.Click("TehranTutorial");
		Host.Wait(1.5f);
		Assert.Equal("TutorialLevel", Application.loadedLevelName);
		Assert.Equal("TehranTutorial", GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName);
	}

	[Fact]
	public void LevelSituationsAndSpritesFollowSavedStarsAndBoss()
	{
		Host.Boot();
		PlayerPrefs.SetInt("TehranTutorial", 3);
		PlayerPrefs.SetInt("Tehran1", 0);
		Host.Load("TehranLevels");
		// A saved 3 is Won, a saved 0 is Lost rather than Locked, and a level with no key is
		// Locked; with stars saved for Tehran1 and Tehran2 the boss is Ready and the camera starts
		// at y 300.
		Assert.Equal(LevelSituation.Won, Get<CityLevelsScript>("TehranTutorial").levelSituation);
		Assert.Equal("threeStarCityUp", Sprite("TehranTutorial"));
		Assert.Equal(LevelSituation.Lost, Get<CityLevelsScript>("Tehran1").levelSituation);
		Assert.Equal("zeroStarCityUp", Sprite("Tehran1"));
		Assert.Equal(LevelSituation.Locked, Get<CityLevelsScript>("Tehran2").levelSituation);
		Assert.Equal("lockedBossCityUp", Sprite("TehranBoss"));
		PlayerPrefs.SetInt("Tehran1", 2);
		PlayerPrefs.SetInt("Tehran2", 1);
		Host.Load("TehranLevels");
		Assert.Equal("twoStarCityUp", Sprite("Tehran1"));
		Assert.Equal("oneStarCityUp", Sprite("Tehran2"));
		Assert.Equal(LevelSituation.Ready, Get<CityLevelsScript>("TehranBoss").levelSituation);
		Assert.Equal("readyBossCityUp", Sprite("TehranBoss"));
		Assert.Equal(new Vector3(0, 300, -10), Host.Find("tk2dCamera").transform.position);
		// A boss value of 5, above three, still shows the three-star boss sprite.
		PlayerPrefs.SetInt("TehranBoss", 5);
		Host.Load("TehranLevels");
		Assert.Equal("threeStarBossCityUp", Sprite("TehranBoss"));
	}

	[Fact]
	public void PreLevelScreenShowsCustomersStarsScoreAndUnitMessage()
	{
		Host.Boot();
		PlayerPrefs.SetInt("TehranTutorial", 3);
		PlayerPrefs.SetInt("Tehran1", 1);
		PlayLevel("Tehran1");
		// One saved star shows one full and one empty star and 200 as the first score; Pic6 is
		// hidden.
		Assert.Equal("Unit1Pic", Sprite("Pic1"));
		Assert.False(Host.Find("Pic6").renderer.enabled);
		Assert.Equal("FullStar", Sprite("PreStar1"));
		Assert.Equal("EmptyStar", Sprite("PreStar2"));
		Assert.Equal("200", Get<PreLevelMain>("PrelevelBG").scoreList[0].GetComponent<tk2dTextMesh>().text);
		Host.Click("Back");
		Assert.Equal("TehranLevels", Application.loadedLevelName);
		Host.Click("Tehran2");
		Host.Wait(1.5f);
		// The level data of Tehran1 is gone: Tehran2's is read.
		Assert.Single(GameObject.FindGameObjectsWithTag("NextLevel"));
		Assert.Equal(150, LevelData().GetComponent<level>().oneStarGold);
		// Tehran2 first shows a unit message with the background hidden; 1 s after its button the
		// background, Start and Tehran2's own first picture appear.
		Assert.Equal("SpecialUnit1Message", Sprite("UnitMessage"));
		Assert.False(Host.Find("PrelevelBG").renderer.enabled);
		Host.Click("UnitMessageButton");
		Host.Wait(1f);
		Assert.True(Host.Find("PrelevelBG").renderer.enabled);
		Assert.True(Host.Find("Start").collider.enabled);
		Assert.Equal("Unit2Pic", Sprite("Pic1"));
		Host.Click("Start");
		Host.Wait(0.1f);
		Assert.Null(GameObject.Find("PrelevelBG"));
	}

	[Fact]
	public void SavedMusicSwitchIsReadAtStart()
	{
		Host.Boot();
		Assert.Equal("on", PlayerPrefs.GetString("music"));
		Assert.True(Get<MusicOptionButton>("Music").bIsMusicOn);
		// An unrecognised value such as "maybe" reads as off, is rewritten as "off" and leaves the
		// volume at 0.
		PlayerPrefs.SetString("music", "maybe");
		Host.Load("MainMenu");
		Assert.False(Get<MusicOptionButton>("Music").bIsMusicOn);
		Assert.Equal("off", PlayerPrefs.GetString("music"));
		Assert.Equal(0f, Music().volume);
	}
}
