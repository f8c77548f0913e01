/*
 * Builds the MainLevel scene: a camera that starts on the pre-level screen, a MainScript given
 * board layout, timing values and prefabs for tiles, bread, cells, particles and text, then
 * end-of-queue bars, the Disabler, audio, both shutters, the buttons, the final message, the win
 * and lose menus and the rate popup. BuildPreLevel then fills the pre-level screen, and
 * AddCustomerPrefabs finishes MainScript with customers. Order matters: the tile columns copy
 * MainScript's lane values, the queue bars ask MainScript for lane positions, and the
 * PreLevelButton object is made first so the pre-level Start and Back buttons can target it.
 */
using System.Collections.Generic;
using UnityEngine;

// The level scene (MainLevel, index 4): the board, the shutters, the menus and the pre-level screen.
// Board columns share the customer lanes' x (140 + 60 * column); the board lies below the customer rows,
// so bread flying up a column passes through the customers of that lane.
public static class LevelScenes
{
	/// <summary>
	/// Where the camera sits during play; HUD items are placed from it with z offsets from +60 to
	/// +90, which puts them 40 or less in front of the camera plane.
	/// </summary>
	public static readonly Vector3 LevelView = new Vector3(260, 400, -100);
	/// <summary>
	/// The pre-level screen lies 2000 above the play view.
	/// </summary>
	static readonly Vector3 PreLevelView = new Vector3(260, 2400, 0);

	public static void Register()
	{
		Engine.RegisterScene("MainLevel", 4, BuildMainLevel);
	}

	static void BuildMainLevel()
	{
		// The camera starts 100 in front of the pre-level screen, while levelCameraPosition holds
		// the play view.
		GameObject camera = Build.Obj("LevelCamera", PreLevelView + new Vector3(0, 0, -100), null, "MainCamera");
		Build.Add<Camera>(camera);
		Build.Add<tk2dCamera>(camera);

		MainScript main = Build.Add<MainScript>(Build.Obj("MainScript", Vector3.zero, null, "MainScript"));
		main.levelCamera = camera;
		main.levelCameraPosition = LevelView;
		// Tile columns reuse the lane origin and spacing MainScript already holds, so each tile
		// column matches a customer lane.
		main.Type1XPosition = main.unit1XPosition;
		main.columnOffsetType = main.columnOffsetUnit;
		// Tile rows are 60 apart starting at y 340.
		main.Type1YPosition = 340;
		main.rowOffsetType = 60;
		main.delayDestroyType = 0.05f;
		main.delayMovingTypeToTop = 0.02f;
		main.delaySpawnType = 0.03f;
		main.delayMatchCheck = 0.3f;
		main.SaleTimeScale = 2;
		main.breadTakingCounterBreak = 2;

		string[] cakes = { "cake1", "cake2", "cake3", "cake4" };
		main.typePrefabs = new GameObject[cakes.Length];
		for (int i = 0; i < cakes.Length; i++)
		{
			// Tiles Type1 to Type4 show Cake1 to Cake4 and are tagged cake1 to cake4, the same
			// tags customers name as the bread they need; each 56 x 56 box is a little under the
			// 60 spacing.
			GameObject tile = Build.Box(Build.Sprite("Type" + (i + 1), Vector3.zero, "Cake" + (i + 1), null, cakes[i]), 56, 56);
			Build.Add<Rigidbody>(tile);
			Build.Add<TypeScript>(tile);
			main.typePrefabs[i] = Build.Prefab(tile);
		}
		GameObject bread = Build.Box(Build.Sprite("Bread", Vector3.zero), 30, 30);
		Build.Add<Rigidbody>(bread);
		Build.Add<Bread>(bread);
		main.breadPrefab = Build.Prefab(bread);
		main.typeGreedPrefab = Build.Prefab(Build.Sprite("TypeCell", Vector3.zero, "TypeCell"));
		GameObject unitCell = Build.Sprite("UnitCell", Vector3.zero, "UnitCell");
		Build.Add<UnitGreed>(unitCell);
		main.unitGreedPrefab = Build.Prefab(unitCell);
		main.gameTextPrefab = Build.Prefab(Build.Text("GameText", Vector3.zero));
		for (int i = 0; i < 3; i++)
		{
			// The three particles are numbered from 3, so they are MatchParticle3 to
			// MatchParticle5, showing Particle3 to Particle5.
			GameObject particle = Build.Sprite("MatchParticle" + (i + 3), Vector3.zero, "Particle" + (i + 3));
			Build.Animator(particle, ("Match", 0.25f, false));
			Build.Add<MatchParticles>(particle);
			main.matchParticles.Add(Build.Prefab(particle));
		}
		main.endQueueBars = new GameObject[5];
		main.endQueueBarBGs = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Each bar sits 30 below the last customer row of lane i; the background at z 2 lies
			// behind the bar at z 1.
			Vector3 lane = main.GreedToWorldPositionUnits(new Vector2(main.tedadSatrhaUnitha - 1, i));
			main.endQueueBarBGs[i] = Build.Sprite("EndQueueBarBG" + i, new Vector3(lane.x, lane.y - 30, 2), "EndQueueBarBG");
			main.endQueueBars[i] = Build.Sprite("EndQueueBar" + i, new Vector3(lane.x, lane.y - 30, 1), "EndQueueBar");
		}
		main.goldTextObject = Build.Text("GoldText", LevelView + new Vector3(-200, 450, 90), "$0");
		main.fastTextPos = Build.Obj("FastTextPos", LevelView + new Vector3(0, 300, 90));
		// The Disabler covers 640 x 960 but starts hidden with its collider off, so it blocks
		// nothing until a script turns it on.
		main.disablere = Build.Box(Build.Sprite("Disabler", LevelView + new Vector3(0, 0, 80), "Disabler"), 640, 960);
		main.disablere.renderer.enabled = false;
		main.disablere.collider.enabled = false;
		main.menusLoc = LevelView + new Vector3(0, 0, 70);
		main.spawnBreadAudio = Build.Clip("SpawnBread");
		main.matchingAudio = Build.Clip("Matching");
		main.coinAudio = Build.Clip("Coin");
		main.fiveMatchAudio = Build.Clip("FiveMatch");
		main.lostAudios.Add(Build.Clip("Lost"));
		main.wonAudios.Add(Build.Clip("Won"));
		main.applauseLevelOne.Add(Build.Clip("Applause1"));
		main.applauseLevelTwo.Add(Build.Clip("Applause2"));
		main.applauseLevelThree.Add(Build.Clip("Applause3"));

		// The shutters: clips carry the events their scripts are written for; the top one holds the LevelSelection
		// button that Escape uses while it is down. The top shutter and the pause button lie in front of the Disabler
		// (z -20), the bottom shutter, the sale button and the board (z 0) behind it.
		TopKerkere top = Build.TopKerkere(LevelView + new Vector3(0, 430, 75), 100);
		GameObject topKerkere = top.gameObject;
		// The LevelSelection button is a child of the top shutter, 200 left and 20 down from its
		// centre, and sends BackToLevelSelection to a Button component on itself.
		Build.Button<Button>("LevelSelection", topKerkere.transform.position + new Vector3(-200, -20, -1), "BackToLevelSelection", topKerkere);
		// The top shutter button is not parented; it and the shutter hold each other through
		// kerkere and button.
		Button topButton = Build.Button<Button>("TopKerkereButton", LevelView + new Vector3(250, 440, 70), "TopKerkereButtonKerkereDown");
		topButton.kerkere = topKerkere;
		top.button = topButton.gameObject;

		GameObject bottomKerkere = Build.Box(Build.Sprite("BottomKerkere", LevelView + new Vector3(0, -440, 90), "BottomKerkere"), 640, 80);
		// The bottom shutter's clip has only an end event, at 0.5 s.
		bottomKerkere.AddComponent<Animation>().AddClip("BottomKerkere", 0.5f, new AnimationEvent { time = 0.5f, functionName = "EndGoingDown" });
		Build.Add<BottomKerkere>(bottomKerkere);
		tk2dUIItem bottomItem = Build.Add<tk2dUIItem>(bottomKerkere);
		bottomItem.sendMessageTarget = bottomKerkere;
		bottomItem.SendMessageOnDownMethodName = "ResourceKerkereDown";
		Build.Button<Button>("BottomKerkereButton", LevelView + new Vector3(250, -440, 85), "BottomKerkereButtonDown").kerkere = bottomKerkere;

		main.fastWaveButton = Build.Button<Button>("FastWaveButton", LevelView + new Vector3(-250, 350, 90), "FastWavePressed").gameObject;
		// Backbtn sits on the pre-level screen, not the play view.
		Build.Button<Button>("Backbtn", PreLevelView + new Vector3(-250, 420, 0), "BackToLevelSelection");

		// Start/Back of the pre-level screen and the win menu's Next (FinalMessage) send to these.
		GameObject levelButtons = Build.Obj("PreLevelButton", PreLevelView);
		PreLevelButton preLevelButton = Build.Add<PreLevelButton>(levelButtons);
		// The two level clips go to the PreLevelButton that the pre-level Start and Back buttons
		// target.
		preLevelButton.levelAudios.AddRange(new[] { Build.Clip("Level1"), Build.Clip("Level2") });
		// The final message's own tap (its collider on only once SetCollision runs) leaves to the level map.
		GameObject finalMessage = Build.Box(Build.Obj("FinalMessage", main.menusLoc + new Vector3(0, 0, -20)), 600, 900);
		finalMessage.collider.enabled = false;
		tk2dUIItem finalItem = Build.Add<tk2dUIItem>(finalMessage);
		finalItem.sendMessageTarget = finalMessage;
		finalItem.SendMessageOnClickMethodName = "BackToLevelSelection";
		FinalMessage final = Build.Add<FinalMessage>(finalMessage);
		// A second PreLevelButton gives the final message's own BackToLevelSelection tap, and the
		// win menu's Next, a receiver on this object.
		Build.Add<PreLevelButton>(finalMessage);
		// The picture prefab has the same 600 x 900 box as the final message and shows the
		// FinalMessage sprite.
		final.finalMessagePrefab = Build.Prefab(Build.Box(Build.Sprite("FinalMessagePicture", Vector3.zero, "FinalMessage"), 600, 900));
		final.finalMessageLoc = main.menusLoc + new Vector3(0, 0, -10);

		// Menus wait off screen until SetWinScore / LostTheMatch move them to menusLoc.
		main.winMenuLevel = Build.WinMenu(new Vector3(3000, 400, -30), main.gameTextPrefab).gameObject;
		// Next is a child of the win menu but sends its tap to the final message, not to itself.
		Build.Button("Next", new Vector3(3100, 250, -31), finalMessage, "BackToLevelSelection", main.winMenuLevel);
		Build.Box(Build.Sprite("Restart", new Vector3(2980, 250, -31), "Restart", main.winMenuLevel), 100, 60);
		Build.Button<Button>("LevelSelection", new Vector3(2860, 250, -31), "BackToLevelSelection", main.winMenuLevel);
		Build.Box(Build.Sprite("MainMenu", new Vector3(2900, 160, -31), "MainMenu", main.winMenuLevel), 100, 60);

		// The lose menu waits 1000 above the win menu, at the same x of 3000.
		main.lostMenuLevel = Build.Sprite("LoseMenu", new Vector3(3000, 1400, -30), "LoseMenu");
		Build.Obj("LoseScoreLoc", new Vector3(3000, 1480, -31), main.lostMenuLevel);
		Build.Sprite("ScoreTitle", new Vector3(3000, 1530, -31), "ScoreTitle", main.lostMenuLevel);
		Build.Button<Button>("LoseBack", new Vector3(3000, 1250, -31), "BackToLevelSelection", main.lostMenuLevel);

		main.rateusPopup = Build.Sprite("RateUs", LevelView + new Vector3(0, 0, 60), "RateUs");
		// Yes is told apart from No only by isYes being true.
		Build.Box(Build.Sprite("Yes", LevelView + new Vector3(-100, -100, 59), "Yes", main.rateusPopup), 100, 60).AddComponent<RateUsButton>().isYes = true;
		Build.Box(Build.Sprite("No", LevelView + new Vector3(100, -100, 59), "No", main.rateusPopup), 100, 60).AddComponent<RateUsButton>();
		// The popup and its two buttons are made inactive together.
		main.rateusPopup.SetActive(false);

		BuildPreLevel(levelButtons);
		CustomerScenes.AddCustomerPrefabs(main);
	}

	static void BuildPreLevel(GameObject levelButtons)
	{
		GameObject bg = Build.Sprite("PrelevelBG", PreLevelView, "PrelevelBG");
		// The pre-level backdrop carries PreLevelMain, and the pictures, stars, score place and
		// message are its children.
		PreLevelMain pre = Build.Add<PreLevelMain>(bg);
		GameObject[] pics = new GameObject[6];
		for (int i = 0; i < 6; i++)
			pics[i] = Build.Sprite("Pic" + (i + 1), PreLevelView + new Vector3(-250 + 100 * i, 150, -1), null, bg);
		pre.pic1 = pics[0]; pre.pic2 = pics[1]; pre.pic3 = pics[2]; pre.pic4 = pics[3]; pre.pic5 = pics[4]; pre.pic6 = pics[5];
		pre.star1 = Build.Sprite("PreStar1", PreLevelView + new Vector3(-100, 300, -1), "EmptyStar", bg);
		pre.star2 = Build.Sprite("PreStar2", PreLevelView + new Vector3(0, 300, -1), "EmptyStar", bg);
		pre.star3 = Build.Sprite("PreStar3", PreLevelView + new Vector3(100, 300, -1), "EmptyStar", bg);
		pre.fullStarSpriteName = "FullStar";
		pre.textPrefab = Build.Prefab(Build.Text("PreLevelText", Vector3.zero));
		pre.scoreLoc = Build.Obj("ScoreLoc", PreLevelView + new Vector3(0, 220, -1), bg);
		pre.unit1SpriteName = "Unit1Pic"; pre.unit2SpriteName = "Unit2Pic"; pre.unit3SpriteName = "Unit3Pic";
		pre.unit4SpriteName = "Unit4Pic"; pre.unit5SpriteName = "Unit5Pic"; pre.unit6SpriteName = "Unit6Pic";
		pre.specialUnit1SpriteName = "SpecialUnit1Pic"; pre.specialUnit2SpriteName = "SpecialUnit2Pic";
		pre.specialUnit3SpriteName = "SpecialUnit3Pic"; pre.boss1SpriteName = "Boss1Pic";
		// Only Tehran2 is listed here as a level that shows a unit message.
		pre.unitMessageLevels.Add("Tehran2");
		pre.unitMessage = Build.Sprite("UnitMessage", PreLevelView + new Vector3(0, 0, -5), "UnitMessage", bg);
		// The message starts hidden and has a single non-looping clip.
		pre.unitMessage.renderer.enabled = false;
		Build.Animator(pre.unitMessage, ("UnitMessage", 0.5f, false));
		// The message button forwards its UnitMessage call to the backdrop that holds
		// PreLevelMain.
		Build.Button<Button>("UnitMessageButton", PreLevelView + new Vector3(0, -200, -6), "UnitMessage", pre.unitMessage).sendMessageTo = bg;
		pre.unitMessages.Add(new UnitMessage { unitMessageSpritesCollection = pre.unitMessage, SpriteName = "SpecialUnit1Message" });
		// Start and Back are drawn on the backdrop, but their taps go to the PreLevelButton
		// object.
		Build.Button("Start", PreLevelView + new Vector3(100, -300, -1), levelButtons, "StartLevel", bg);
		Build.Button("Back", PreLevelView + new Vector3(-100, -300, -1), levelButtons, "BackToLevelSelection", bg);
	}
}
