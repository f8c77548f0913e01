/*
 * Registers the four menu scenes. MainMenu gets a plain camera, an audio object with two sources,
 * the Exit, Options, Play and Music buttons and a rate menu. The three map scenes share MapCamera
 * and Scroll: a camera tagged MainCamera, a CamScroll, and a back button parented to the camera.
 * LevelSelection places countries and cities as map items, and each city level map lays its levels
 * up a single column, linking each level to the one before through previousLevel. Taps reach
 * scripts by the method names set on each tk2dUIItem.
 */
using UnityEngine;

// The menu scenes: MainMenu (0), the country map LevelSelection (1) and the city level maps TehranLevels (2) and IsfahanLevels (3).
// The maps' camera starts at z -10 with zoom 1; a map backdrop's collider is what CamScroll's edge rays must hit.
public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("MainMenu", 0, BuildMainMenu);
		Engine.RegisterScene("LevelSelection", 1, BuildLevelSelection);
		Engine.RegisterScene("TehranLevels", 2, () => BuildCityLevels(new[] { "TehranTutorial", "Tehran1", "Tehran2", "TehranBoss" }));
		Engine.RegisterScene("IsfahanLevels", 3, () => BuildCityLevels(new[] { "IsfahanLevelOne" }));
	}

	// A sprite with a box whose tap (tk2dUIItem) sends method to target (itself when null).
	static GameObject Item(string name, Vector3 pos, string sprite, GameObject target, string method, float w = 100, float h = 60, GameObject parent = null)
	{
		GameObject go = Build.Box(Build.Sprite(name, pos, sprite, parent), w, h);
		tk2dUIItem item = Build.Add<tk2dUIItem>(go);
		// With no target the item sends to itself, so a script added to the returned object
		// receives the tap.
		item.sendMessageTarget = target ?? go;
		item.SendMessageOnClickMethodName = method;
		return go;
	}

	// A map item: its press sends Down (CamScroll's downLevelGameObject), its release the given tap method.
	static GameObject MapItem(string name, Vector3 pos, string sprite, GameObject target, string method, float w, float h)
	{
		GameObject go = Build.Box(Build.Sprite(name, pos, sprite), w, h);
		tk2dUIItem item = Build.Add<tk2dUIItem>(go);
		item.sendMessageTarget = target ?? go;
		// Every map item sends Down on press as well as its tap method on click.
		item.SendMessageOnDownMethodName = "Down";
		item.SendMessageOnClickMethodName = method;
		return go;
	}

	static GameObject MapCamera(Vector3 pos)
	{
		// The MainCamera tag is what Camera.main finds, and Host maps taps through that camera.
		GameObject camera = Build.Obj("tk2dCamera", pos, null, "MainCamera");
		Build.Add<Camera>(camera);
		Build.Add<tk2dCamera>(camera);
		return camera;
	}

	static CamScroll Scroll(GameObject camera)
	{
		CamScroll scroll = Build.Add<CamScroll>(Build.Obj("CamScroll", Vector3.zero));
		scroll.levelCamera = camera;
		// CamScroll starts showing the up texture, backtex.
		scroll.backtex = new Texture("Back");
		scroll.backtext_Down = new Texture("BackDown");
		scroll.currentTexture = scroll.backtex;
		// The back button: its press switches CamScroll's back texture, its release switches it back and goes to the main menu.
		Build.Add<MenuButton>(scroll.gameObject);
		// The back button is a child of the camera, 10 ahead of it and 430 below centre, so it
		// follows the camera while the map scrolls.
		GameObject back = Build.Box(Build.Obj("Back", camera.transform.position + new Vector3(-200, -430, 10), camera), 250, 90);
		tk2dUIItem item = Build.Add<tk2dUIItem>(back);
		item.sendMessageTarget = scroll.gameObject;
		item.SendMessageOnDownMethodName = "BackDown";
		item.SendMessageOnReleaseMethodName = "BackUp";
		item.SendMessageOnClickMethodName = "BackToMainMenu";
		return scroll;
	}

	static void BuildMainMenu()
	{
		// The main menu camera has no tk2dCamera, so screen points here use zoom 1.
		Build.Add<Camera>(Build.Obj("MenuCamera", new Vector3(0, 0, -10), null, "MainCamera"));
		AudioScript audio = Build.Add<AudioScript>(Build.Obj("Audio", Vector3.zero, null, "Audio"));
		Build.Add<AudioSource>(audio.gameObject);
		Build.Add<AudioSource>(audio.gameObject);
		audio.gameMusic = Build.Clip("GameMusic");
		audio.iranSound = Build.Clip("IranSound");
		audio.clickAudio = Build.Clip("Click");
		audio.welcomeAudios.AddRange(new[] { Build.Clip("Welcome1"), Build.Clip("Welcome2") });
		Build.Add<TempScript>(Build.Obj("TempScript", Vector3.zero)).welcomeAudios.Add(Build.Clip("Hello"));

		// Each menu button's tap goes to the script added on the same object.
		Build.Add<MenuButton>(Item("Exit", new Vector3(0, -300, 0), "Exit", null, "MenuExitDown"));
		Build.Add<MenuButton>(Item("Options", new Vector3(0, -200, 0), "Options", null, "MenuOptionsDown"));
		Build.Add<PreLevelButton>(Item("Play", new Vector3(0, 0, 0), "Play", null, "BackToLevelSelection"));
		// The music button is created without a sprite; its four sprite names are given to
		// MusicOptionButton below.
		MusicOptionButton music = Build.Add<MusicOptionButton>(Item("Music", new Vector3(200, -300, 0), null, null, "Pressed"));
		music.musicOnSpriteName = "MusicOn";
		music.musicOnDownSpriteName = "MusicOnDown";
		music.musicOffSpriteName = "MusicOff";
		music.musicOffDownSpriteName = "MusicOffDown";

		MainMenuScript main = Build.Add<MainMenuScript>(Build.Obj("MainScript", Vector3.zero));
		main.menu = Build.Sprite("RateMenu", new Vector3(0, 200, -5), "RateMenu");
		// Yes and No are children of the rate menu, with isYes set only on Yes.
		Build.Box(Build.Sprite("Yes", new Vector3(-100, 150, -6), "Yes", main.menu), 100, 60).AddComponent<RateUsButton>().isYes = true;
		Build.Box(Build.Sprite("No", new Vector3(100, 150, -6), "No", main.menu), 100, 60).AddComponent<RateUsButton>();

		Build.Add<CBJSTest>(Build.Box(Build.Sprite("CBJSTest", new Vector3(-250, 400, 0), "CBJSTest"), 100, 60));
		Build.Add<AFJSTest>(Item("AFJSTest", new Vector3(250, 400, 0), "AFJSTest", null, "start"));
	}

	static void BuildLevelSelection()
	{
		GameObject camera = MapCamera(new Vector3(0, 0, -10));
		LevelSelectionScript selection = Build.Add<LevelSelectionScript>(Build.Obj("LevelSelection", Vector3.zero, null, "LevelSelection"));
		selection.levelCamera = camera;
		// Cities are moved between z 20 and z -1 to hide them behind the map or show them.
		selection.citySpritesInvisPositionZ = 20;
		selection.citySpritesVisiblePositionZ = -1;
		selection.iranSound = Build.Clip("IranSound");
		// The backdrop (3000 x 3000 at z 10, its centre clear of the countries): a tap on it deselects the country.
		MapItem("Map", new Vector3(300, -300, 10), "Map", selection.gameObject, "MainSpriteDown", 3000, 3000);
		Scroll(camera);

		// Cities start behind the map (z 20); a tap on an unlocked one opens its level map.
		CityScript tehran = Build.Add<CityScript>(MapItem("Tehran", new Vector3(-50, 80, 20), "TehranUp", null, "Click", 60, 60));
		CityScript isfahan = Build.Add<CityScript>(MapItem("Isfahan", new Vector3(60, -60, 20), "IsfahanLocked", null, "Click", 60, 60));
		tehran.bIsUnlocked = true;
		tehran.cityLevelsName = "TehranLevels";
		isfahan.cityLevelsName = "IsfahanLevels";
		tehran.upSpriteName = "TehranUp"; tehran.downSpriteName = "TehranDown"; tehran.lockedSpriteName = "TehranLocked";
		isfahan.upSpriteName = "IsfahanUp"; isfahan.downSpriteName = "IsfahanDown"; isfahan.lockedSpriteName = "IsfahanLocked";

		// Iran sits at z 0 in front of the map backdrop at z 10 and lists both cities it reveals.
		CountryButton iran = Build.Add<CountryButton>(MapItem("Iran", new Vector3(0, 0, 0), "1", null, "Click", 300, 300));
		iran.gameObject.tag = "Iran";
		iran.bIsUnlocked = true;
		iran.upIndex = 1;
		iran.downIndex = 2;
		iran.cities.Add(tehran.gameObject);
		iran.cities.Add(isfahan.gameObject);
		iran.camPos = new Vector3(20, 30, -10);
		// Turkey is given no unlock flag and no cities, only a locked sprite and a camera
		// position.
		CountryButton turkey = Build.Add<CountryButton>(MapItem("Turkey", new Vector3(-160, 320, 0), "TurkeyLocked", null, "Click", 300, 300));
		turkey.lockedSprite = "TurkeyLocked";
		turkey.camPos = new Vector3(-160, 320, -10);
	}

	/// <summary>
	/// Six situations times two kinds times two states give 24 sprite fields.
	/// </summary>
	static readonly string[] Situations = { "ready", "locked", "zeroStar", "oneStar", "twoStar", "threeStar" };

	static void BuildCityLevels(string[] levels)
	{
		GameObject camera = MapCamera(new Vector3(0, 0, -10));
		CityLevelsMainScript city = Build.Add<CityLevelsMainScript>(Build.Obj("LevelSelection", Vector3.zero, null, "LevelSelection"));
		city.levelCamera = camera;
		// Sprite names follow the field names: readyCityUpSprite = "readyCityUp", threeStarBossCityDownSprite = "threeStarBossCityDown".
		foreach (string situation in Situations)
			foreach (string kind in new[] { "City", "BossCity" })
				foreach (string state in new[] { "Up", "Down" })
					typeof(CityLevelsMainScript).GetField(situation + kind + state + "Sprite").SetValue(city, situation + kind + state);
		// The city map's down message is cleared, so pressing this backdrop sends nothing until
		// the tap completes.
		MapItem("Map", new Vector3(0, 0, 10), "CityMap", city.gameObject, "MainSpriteDown", 1000, 3000).GetComponent<tk2dUIItem>().SendMessageOnDownMethodName = null;
		Scroll(camera);

		// The levels climb the map 200 apart, each reading the one before it.
		GameObject previous = null;
		for (int i = 0; i < levels.Length; i++)
		{
			// For Tehran the four levels land at y -300, -100, 100 and 300.
			Vector3 pos = new Vector3(0, -300 + 200 * i, 0);
			CityLevelsScript level = Build.Add<CityLevelsScript>(MapItem(levels[i], pos, null, null, "Click", 80, 80));
			level.levelCamera = camera;
			level.levelName = levels[i];
			level.levelIndex = i;
			// Only TehranTutorial opens TutorialLevel; every other level opens MainLevel.
			level.nextMainLevelName = levels[i] == "TehranTutorial" ? "TutorialLevel" : "MainLevel";
			level.bIsBoss = levels[i] == "TehranBoss";
			// The first level has no previous level.
			level.previousLevel = previous;
			// camPos keeps the camera's z of -10.
			level.camPos = new Vector3(pos.x, pos.y, -10);
			city.cities.Add(level.gameObject);
			previous = level.gameObject;
		}

		// The loading animation waits beside the map; StartAnim brings the camera to it.
		GameObject loadingAnim = Build.Sprite("LoadingAnim", new Vector3(3000, 0, 0), "Loading");
		Build.Animator(loadingAnim, ("Loading", 1f, false));
		Loading loading = Build.Add<Loading>(loadingAnim);
		loading.levelCamera = camera;
		city.loadingAnim = loadingAnim;

		// The object named and tagged dontdestroy carries NextLevel.
		Build.Add<NextLevel>(Build.Obj("dontdestroy", Vector3.zero, null, "dontdestroy"));
	}
}
