/*
 * Builds the tutorial in code. Register gives Engine two scene builders: one creates the tutorial
 * board, and the other carries only the gold thresholds and the next level's name.
 * BuildTutorialLevel creates each object of the scene and hangs it on the one TutorialMainScript,
 * which keeps the layout numbers, the prefabs it spawns from and the overlays the lesson shows.
 * Overlays start hidden through Hidden, or off screen like the win menu.
 */
using UnityEngine;

// The tutorial level (TutorialLevel, index 5) and its level data (TehranTutorial, index 10). The camera shows world x/y
// as screen pixels. Board columns share the customer lanes' x (200 + 60 * column); the board lies below the customer
// rows, so bread flying up a column passes through the customers of that lane.
public static class TutorialScenes
{
	/// <summary>
	/// (320, 480) is the middle of the 640 by 960 view the Disabler spans; z -100 lies beyond every
	/// z used here (0 down to -31).
	/// </summary>
	static readonly Vector3 View = new Vector3(320, 480, -100);

	public static void Register()
	{
		Engine.RegisterScene("TutorialLevel", 5, BuildTutorialLevel);
		Engine.RegisterScene("TehranTutorial", 10, () =>
		{
			level data = Build.Add<level>(Build.Obj("Level", Vector3.zero, null, "NextLevel"));
			data.oneStarGold = 80;
			data.twoStarGold = 120;
			data.threeStarGold = 420;
			data.nextLevelName = "Tehran1";
		});
	}

	/// <summary>
	/// Turns off whichever of renderer and collider exist, so the object neither shows nor takes a
	/// tap. It returns the same object so it can wrap a builder call; FastWave turns its renderer
	/// back on afterwards.
	/// </summary>
	static GameObject Hidden(GameObject go)
	{
		if (go.renderer != null) go.renderer.enabled = false;
		if (go.collider != null) go.collider.enabled = false;
		return go;
	}

	static void BuildTutorialLevel()
	{
		GameObject camera = Build.Obj("LevelCamera", Vector3.zero, null, "MainCamera");
		Build.Add<Camera>(camera);
		Build.Add<tk2dCamera>(camera);

		GameObject mainObject = Build.Obj("TutorialMainScript", Vector3.zero, null, "TutorialMainScript");
		Build.Add<AudioSource>(mainObject);
		TutorialMainScript main = Build.Add<TutorialMainScript>(mainObject);
		main.levelCamera = camera;
		main.levelCameraPosition = View;
		main.unit1XPosition = 200;
		main.unit1YPosition = 800;
		main.rowOffsetUnit = 60;
		main.Type1XPosition = 200;
		main.Type1YPosition = 400;
		main.columnOffsetType = 60;
		main.rowOffsetType = 60;
		main.delayDestroyType = 0.05f;
		main.delayMovingTypeToTop = 0.02f;
		main.delayMatchCheck = 0.3f;
		// Every fed TutorialUnit pays this, reading it from main rather than from a gold value of
		// its own.
		main.killGoldEarn = 25;
		main.spawnBreadAudio = Build.Clip("SpawnBread");
		main.matchingAudio = Build.Clip("Matching");

		// Tiles take taps only where the lesson opens a swap.
		string[] cakes = { "cake1", "cake2", "cake3", "cake4" };
		main.typePrefabs = new GameObject[cakes.Length];
		for (int i = 0; i < cakes.Length; i++)
		{
			GameObject tile = Build.Box(Build.Sprite("Type" + (i + 1), Vector3.zero, "Cake" + (i + 1), null, cakes[i]), 56, 56);
			tile.collider.enabled = false;
			Build.Add<Rigidbody>(tile);
			Build.Add<TutorialTypeScript>(tile);
			main.typePrefabs[i] = Build.Prefab(tile);
		}
		main.typeGreedPrefab = Build.Prefab(Build.Sprite("TypeCell", Vector3.zero, "TypeCell"));
		// Unity raises trigger events only when one of the pair has a Rigidbody. The customers
		// below get none, so this one lets TutorialUnit.OnTriggerEnter see the bread.
		GameObject bread = Build.Box(Build.Sprite("Bread", Vector3.zero), 30, 30);
		Build.Add<Rigidbody>(bread);
		Build.Add<TutorialBread>(bread);
		main.breadPrefab = Build.Prefab(bread);
		main.UnitPrefabs = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject unit = Build.Box(Build.Sprite("Unit" + (i + 1), Vector3.zero, "Unit" + (i + 1), null, "Unit" + (i + 1)), 50, 50);
			// The label starts empty, 30 above the customer; TutorialUnit.SetNeededBreadAmount
			// writes the count into it.
			Build.Add<TutorialUnit>(unit).neededBreadText = Build.Text("Need", new Vector3(0, 30, -1), "", unit);
			main.UnitPrefabs[i] = Build.Prefab(unit);
		}
		for (int i = 0; i < 3; i++)
		{
			GameObject particle = Build.Sprite("MatchParticle" + (i + 3), Vector3.zero, "Particle" + (i + 3));
			Build.Animator(particle, ("Match", 0.25f, false));
			Build.Add<MatchParticles>(particle);
			main.matchParticles.Add(Build.Prefab(particle));
		}
		main.gameTextPrefab = Build.Prefab(Build.Text("GameText", Vector3.zero));
		main.orangeTextPrefab = Build.Prefab(Build.Text("OrangeText", Vector3.zero));
		main.fastTextPos = Build.Obj("FastTextPos", new Vector3(320, 880, -10));
		main.goldTextObject = Build.Text("GoldText", new Vector3(60, 940, -10), "$0");

		// The message, between the customers and the board: a tap goes on by the number of the clip it shows.
		main.message = Hidden(Build.Box(Build.Sprite("Message", new Vector3(320, 480, -20), "Message"), 600, 150));
		Build.Add<TutorialMessage>(main.message);
		var clips = new (string, float, bool)[11];
		// The clips are named with the numbers 1 to 11 (i + 1), and a tap reads that number back,
		// so renaming a clip changes which step follows.
		for (int i = 0; i < 11; i++) clips[i] = ((i + 1).ToString(), 0.5f, false);
		Build.Animator(main.message, clips);
		tk2dUIItem item = Build.Add<tk2dUIItem>(main.message);
		item.sendMessageTarget = main.message;
		// The click goes by SendMessage of Touched to the message object itself, so a component on
		// it, here TutorialMessage, must have that method.
		item.SendMessageOnClickMethodName = "Touched";

		// The hint arrow over each swap the lesson opens, in order: (2,2)-(2,3), (2,2)-(3,2), (2,2)-(2,3), (0,2)-(1,2).
		main.matchHint = Hidden(Build.Sprite("MatchHint", Vector3.zero, "MatchHint"));
		// Each position is the midpoint of its two cells, with cell (row, column) at x = 200 + 60
		// * column and y = 400 - 60 * row. For (2,2)-(2,3) that gives x = (320 + 380) / 2 = 350 at
		// y = 280. Vertical pairs are turned 90 degrees; (0,2)-(1,2) gives y = (400 + 340) / 2 =
		// 370.
		main.matchHintInfos.Add(new MatchHintInfo(new Vector3(350, 280, -10), Vector3.zero));
		main.matchHintInfos.Add(new MatchHintInfo(new Vector3(320, 250, -10), new Vector3(0, 0, 90)));
		main.matchHintInfos.Add(new MatchHintInfo(new Vector3(350, 280, -10), Vector3.zero));
		main.matchHintInfos.Add(new MatchHintInfo(new Vector3(320, 370, -10), new Vector3(0, 0, 90)));
		main.pauseHint = Hidden(Build.Sprite("PauseHint", new Vector3(560, 840, -10), "PauseHint"));
		Hidden(Build.Sprite("Alpha", new Vector3(320, 480, -5), "Alpha"));
		main.fastWaveObject = Hidden(Build.Button("FastWave", new Vector3(80, 880, -10), mainObject, "FastWave"));
		// Hidden also disabled its collider, so the button shows but takes no tap until that
		// collider is enabled.
		main.fastWaveObject.renderer.enabled = true;
		// Covers the whole view at z -8, between the board (z 0) and the message (z -20).
		main.disablere = Hidden(Build.Box(Build.Sprite("Disabler", new Vector3(320, 480, -8), "Disabler"), 640, 960));

		// The top shutter; Escape leaves through BackToMainMenu while it is down.
		TopKerkere top = Build.TopKerkere(new Vector3(320, 930, -12), 60);
		GameObject topKerkere = top.gameObject;
		Build.Button<Button>("BackToMainMenu", new Vector3(420, 910, -13), "BackToLevelSelection", topKerkere);
		Button topButton = Build.Button<Button>("TopKerkereButton", new Vector3(560, 900, -14), "TopKerkereButtonKerkereDown");
		topButton.kerkere = topKerkere;
		top.button = topButton.gameObject;

		// The win menu waits off screen until SetWinScore moves it to menusLoc.
		main.menusLoc = new Vector3(320, 480, -30);
		// The menu's child buttons sit at x 2860 to 3100. When the menu moves from 3000 to 320
		// they move with it by -2680 and land at 180 to 420, inside the view.
		main.winMenuLevel = Build.WinMenu(new Vector3(3000, 480, -30), main.gameTextPrefab).gameObject;
		Build.Button<Button>("Next", new Vector3(3100, 330, -31), "BackToLevelSelection", main.winMenuLevel);
		// Restart and MainMenu get no Button component, unlike Next and LevelSelection.
		Build.Box(Build.Sprite("Restart", new Vector3(2980, 330, -31), "Restart", main.winMenuLevel), 100, 60);
		Build.Button<Button>("LevelSelection", new Vector3(2860, 330, -31), "BackToLevelSelection", main.winMenuLevel);
		Build.Box(Build.Sprite("MainMenu", new Vector3(3000, 240, -31), "MainMenu", main.winMenuLevel), 100, 60);
	}
}
