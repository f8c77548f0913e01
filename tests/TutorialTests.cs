/*
 * Tests that drive the Tehran tutorial level through the Host helper, which clicks, swipes, waits
 * and presses escape, and then read the level's TutorialMainScript fields. Enter boots the game
 * and opens the tutorial, and every test starts from it. Clip, Tags and Needs turn the message
 * animation, the board and the remaining customers into short values that the tests can compare.
 * The long test walks the lesson in order, since each stage waits on the player action before it,
 * while the other tests call single methods or set the stage by hand.
 */
using System.Linq;
using Xunit;
using UnityEngine;

public class TutorialTests
{
	// The player's choice on the city levels map: the tutorial, its first level; its first message shows.
	static TutorialMainScript Enter()
	{
		Host.Boot();
		Host.Click("Play");
		Host.Click("TehranTutorial");
		Host.Wait(2);
		Assert.Equal("TutorialLevel", Application.loadedLevelName);
		// The level's main script is looked up by tag, so the returned object is whatever carries
		// the "TutorialMainScript" tag in the loaded scene.
		return GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent<TutorialMainScript>();
	}

	static void Tap()
	{
		// A click on "Message" that Host reports as not made fails the test at once instead of
		// letting later stage checks fail for an unclear reason.
		Assert.True(Host.Click("Message"));
	}

	static string Clip(TutorialMainScript main)
	{
		return main.message.GetComponent<tk2dSpriteAnimator>().CurrentClip.name;
	}

	static string Tags(TutorialMainScript main)
	{
		// Cast walks the 2D array in row-major order, types[0,0] then types[0,1] and so on, giving
		// 25 entries for a 5 by 5 board; a visible tile "cake3" becomes "3" and a hidden one
		// becomes ".".
		return string.Join(" ", main.types.Cast<GameObject>().Select(t => t.renderer.enabled ? t.tag.Substring(4) : "."));
	}

	static int[] Needs(TutorialMainScript main)
	{
		// Distinct compares references, so a unit stored in more than one cell of units is listed
		// once.
		return main.units.Cast<GameObject>().Where(u => u != null).Distinct().Select(u => u.GetComponent<TutorialUnit>().neededBreadAmount).ToArray();
	}

	[Fact]
	public void TheLessonLeadsFromTheFirstMessageToTheWinMenu()
	{
		TutorialMainScript main = Enter();
		Assert.Equal("1", Clip(main));
		Assert.Equal(2, Time.timeScale);
		Tap(); Tap(); Tap(); Tap(); // welcome, customers (one at (3,3), one walking down lane 2), matching, the shutter
		Assert.Equal(3, main.stage);
		Assert.False(main.message.renderer.enabled);
		Assert.True(main.pauseHint.renderer.enabled);
		Assert.Equal(new[] { 3, 3 }, Needs(main));
		Host.Click("TopKerkereButton");
		Host.Wait(1);
		Assert.Equal(4, main.stage); // the shutter is down: the pause holds
		// While the shutter is down the time scale is 0; raising it again sets 1 rather than the
		// message speed of 2.
		Assert.Equal(0, Time.timeScale);
		Host.Click("TopKerkereButton");
		Host.Wait(1);
		Assert.Equal(1, Time.timeScale);
		Assert.False(main.pauseHint.renderer.enabled);
		Assert.True(main.matchHint.renderer.enabled);
		Host.Swipe(2, 2, "right"); // three in column 2 feed the lane-2 customer
		Host.Wait(2);
		Assert.Equal(5, main.stage);
		Assert.Equal(525, main.gold);
		Assert.Equal("1 2 3 4 4 3 3 4 3 3 4 2 1 2 1 1 3 2 4 3 2 4 4 3 1", Tags(main));
		Tap();
		Host.Swipe(2, 2, "down"); // three in row 2: one bread reaches (3,3)
		Host.Wait(2);
		Assert.Equal(7, main.stage);
		Assert.Equal(new[] { 2 }, Needs(main));
		Tap();
		Host.Click("FastWave");
		Host.Wait(1);
		Assert.Equal(9, main.stage);
		Assert.Equal(825, main.gold);
		Assert.Equal(new[] { 2, 2, 2, 2 }, Needs(main));
		Tap();
		Host.Wait(2);
		Tap(); Tap();
		Assert.Equal(13, main.stage);
		Host.Swipe(2, 2, "right"); // four in column 2: chain bread hops to every customer
		Host.Wait(7);
		Assert.Equal(14, main.stage);
		Assert.Equal(925, main.gold);
		Assert.Empty(Needs(main));
		Tap();
		Assert.Equal(new[] { 2, 2 }, Needs(main));
		Host.Swipe(0, 2, "down"); // five in row 1: splash bread, then rows 0 and 1 clear
		Host.Wait(5);
		Assert.Equal(17, main.stage);
		Assert.Equal(975, main.gold);
		Assert.Equal("1 4 2 3 3 2 2 4 1 1 1 3 4 2 3 3 4 2 1 2 2 3 1 2 3", Tags(main));
		Tap();
		Host.Wait(3);
		// The final gold, 975, is the saved score, and 3 is stored under the level key.
		Assert.Equal(3, PlayerPrefs.GetInt("TehranTutorial"));
		Assert.Equal(975, PlayerPrefs.GetInt("TehranTutorialScore"));
		Assert.Equal(main.menusLoc, main.winMenuLevel.transform.position);
	}

	[Fact]
	public void ASwapTheLessonDidNotOpenGlidesBack()
	{
		TutorialMainScript main = Enter();
		Tap(); Tap(); // StageTwo lets (1,3) and (1,4) move toward each other
		string before = Tags(main);
		GameObject tile = main.types[1, 3];
		Assert.True(Host.Swipe(1, 3, "right"));
		Host.Wait(1);
		// The tile refused its swap: the same object is still at (1,3), it sits back at its grid
		// position, and the board and stage are unchanged.
		Assert.Same(tile, main.types[1, 3]);
		Assert.Equal(main.GreedToWorldPositionTypes(new Vector2(1, 3)), tile.transform.position);
		Assert.Equal(before, Tags(main));
		Assert.Equal(2, main.stage);
	}

	[Fact]
	public void EscapeLowersTheShutterThenLeavesToTheMap()
	{
		Enter();
		Host.Escape();
		Host.Wait(1);
		// The first escape only lowers the shutter; only the second one loads the map scene.
		Assert.True(Host.Find("TopKerkere").GetComponent<TopKerkere>().bIsDown);
		Assert.Equal("TutorialLevel", Application.loadedLevelName);
		Host.Escape();
		Assert.Equal("TehranLevels", Application.loadedLevelName);
	}

	[Fact]
	public void FindMatchAtTakesOnlyTheOpenedSwapAndCountsItsRuns()
	{
		TutorialMainScript main = Enter();
		// Each string is one row, so rows[i][x] becomes the tag of types[i,x]. Swapping the 2 at
		// (0,2) with the 1 at (0,3) gives row 0 "11123" and column 2 "1,1,1,3,4", two runs of
		// three that share (0,2).
		string[] rows = { "11213", "23142", "34124", "42341", "13432" };
		for (int i = 0; i < 5; i++)
			for (int x = 0; x < 5; x++)
				main.types[i, x].tag = "cake" + rows[i][x];
		GameObject a = main.types[0, 2];
		Assert.False(main.FindMatchAt(new Vector2(0, 2), new Vector2(0, 3))); // not opened
		main.OpenSwap(0, new Vector2(3, 0), new Vector2(4, 0));
		// Swapping the 4 at (3,0) with the 1 at (4,0) makes no run, so the tiles go back, along
		// with their currentGreed.
		Assert.False(main.FindMatchAt(new Vector2(3, 0), new Vector2(4, 0))); // opened, no run: exchanged back
		Assert.Equal("cake4", main.types[3, 0].tag);
		Assert.Equal(new Vector2(3, 0), main.types[3, 0].GetComponent<TutorialTypeScript>().currentGreed);
		main.OpenSwap(0, new Vector2(0, 2), new Vector2(0, 3));
		Assert.True(main.FindMatchAt(new Vector2(0, 2), new Vector2(0, 3))); // row 0 and column 2 cross at (0,2)
		Assert.Same(a, main.types[0, 3]);
		Assert.Equal(new Vector2(0, 3), a.GetComponent<TutorialTypeScript>().currentGreed);
		// The crossing runs cover five tiles and are counted once as a five match, not as two
		// threes.
		Assert.Equal(1, main.fiveMatch);
		Assert.Equal(0, main.threeMatch);
		Assert.True(main.bFound5Match);
		Assert.False(main.FindMatchAt(new Vector2(0, 2), new Vector2(0, 3))); // the swap is used up
	}

	[Fact]
	public void SetBreadTypeGivesEachMatchSizeItsBread()
	{
		TutorialMainScript main = Enter();
		Assert.Equal(EBreadType.Normal, main.SetBreadType(3));
		Assert.Equal(EBreadType.Chain, main.SetBreadType(4));
		Assert.Equal(EBreadType.Splash, main.SetBreadType(5));
		// Six also gives Normal bread, while two and seven give none.
		Assert.Equal(EBreadType.Normal, main.SetBreadType(6));
		Assert.Equal(EBreadType.NoBread, main.SetBreadType(2));
		Assert.Equal(EBreadType.NoBread, main.SetBreadType(7));
	}

	[Fact]
	public void Stages13And17GoOnOnlyOnceEveryCustomerIsGone()
	{
		TutorialMainScript main = Enter();
		main.stage = 13;
		main.InitUnit(0, new Vector2(1, 1), 1, 0);
		main.Stage13();
		Host.Wait(3);
		Assert.Equal(13, main.stage);
		main.units[1, 1].GetComponent<TutorialUnit>().BreadReceived(1, "cake1");
		Assert.Null(main.units[1, 1]);
		// BreadReceived with the unit's whole need clears its cell in units.
		Assert.Equal(525, main.gold);
		main.Stage13();
		Host.Wait(0.8f);
		Assert.Equal(13, main.stage); // two seconds later, at double speed
		Host.Wait(0.4f);
		Assert.Equal(14, main.stage);

		main.stage = 16;
		main.InitUnit(1, new Vector2(2, 3), 2, 0);
		// Stage17 is polled every 0.1 seconds and cancels its own repeat once the last customer is
		// gone.
		main.InvokeRepeating("Stage17", 0, 0.1f);
		Host.Wait(1);
		Assert.Equal(16, main.stage);
		main.units[2, 3].GetComponent<TutorialUnit>().BreadReceived(2, "cake2");
		Host.Wait(1);
		Assert.Equal(17, main.stage);
		Assert.False(main.IsInvoking("Stage17"));
	}
}
