using System.Linq;
using Xunit;
using UnityEngine;

public class BoardTests
{
	// A board with no run and three possible moves, among them (4,2) with (4,3): "22124" -> "22214".
	static readonly string[] Base = { "12341", "34123", "12341", "34123", "22124" };

	// The player's choice on the city map (a tap on Tehran1 once the tutorial is won, or its name on the dontdestroy
	// NextLevel), then Start on the pre-level screen; the opening check (0.5 s after Start) settles.
	static MainScript Play(bool tap = false, bool settle = true)
	{
		Host.Boot();
		PlayerPrefs.SetInt("TehranTutorial", 3);
		Host.Load("TehranLevels");
		if (tap)
		{
			Host.Click("Tehran1");
			Host.Wait(1.5f);
		}
		else
		{
			GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().SetNextLevel("Tehran1");
			Host.Load("MainLevel");
		}
		Assert.Equal("MainLevel", Application.loadedLevelName);
		Host.Click("Start");
		MainScript main = GameObject.FindGameObjectWithTag("MainScript").GetComponent<MainScript>();
		if (settle)
		{
			Host.Wait(0.6f);
			Settle(main);
		}
		return main;
	}

	static void Settle(MainScript main)
	{
		for (int i = 0; i < 100 && main.bIsFindingMatch; i++) Host.Wait(0.1f);
	}

	// How often a clip was played as a one-shot since the last look.
	static int Played(string clip)
	{
		return Host.State().Split('\n').Where(l => l.Contains(" one-shots ")).Sum(l => l.Split(' ', ',').Count(w => w == clip));
	}

	// Rows of cake numbers, laid on the board's tiles in place.
	static void Lay(MainScript main, params string[] rows)
	{
		for (int i = 0; i < 5; i++)
			for (int x = 0; x < 5; x++)
				main.types[i, x].GetComponent<TypeScript>().Init("cake" + rows[i][x], new Vector2(i, x));
	}

	static string Row(MainScript main, int i)
	{
		return string.Concat(Enumerable.Range(0, 5).Select(x => main.types[i, x].renderer.enabled ? main.types[i, x].tag.Substring(4) : "."));
	}

	static string Column(MainScript main, int x)
	{
		return string.Concat(Enumerable.Range(0, 5).Select(i => main.types[i, x].renderer.enabled ? main.types[i, x].tag.Substring(4) : "."));
	}

	static bool HasRun(MainScript main)
	{
		for (int i = 0; i < 5; i++)
			if (new[] { Row(main, i), Column(main, i) }.Any(s => Enumerable.Range(0, 3).Any(k => s[k] != '.' && s[k] == s[k + 1] && s[k] == s[k + 2])))
				return true;
		return false;
	}

	static GameObject[] Breads()
	{
		return Engine.SceneObjects.Where(o => o.name == "Bread(Clone)").ToArray();
	}

	[Fact]
	public void SwipingIntoARunClearsItSendsBreadUpItsColumnsAndRefills()
	{
		MainScript main = Play(true);
		Lay(main, Base);
		GameObject moved = main.types[4, 2];
		Assert.True(Host.Swipe(4, 2, "right"));
		Host.Wait(0.3f);

		Assert.Same(moved, main.types[4, 3]);
		Assert.Equal("cake1", main.types[4, 3].tag);
		GameObject[] breads = Breads();
		Assert.Equal(3, breads.Length);
		Assert.All(breads, b => Assert.Equal("cake2", b.tag));
		Assert.All(breads, b => Assert.Equal("Bread2", b.GetComponent<tk2dSprite>().spriteName));
		Assert.Equal(new[] { 140f, 200f, 260f }, breads.Select(b => b.transform.position.x).OrderBy(x => x));
		Assert.All(breads, b => Assert.True(b.rigidbody.velocity.y == 700 && b.transform.position.y > main.Type1YPosition - 4 * main.rowOffsetType));
		Assert.Contains(Engine.SceneObjects, o => o.name == "MatchParticle3(Clone)");
		Assert.Equal(3, Played("SpawnBread"));

		// The refill may make new runs (a cascade); it ends on a full board without one.
		Host.Wait(1);
		Settle(main);
		Assert.DoesNotContain('.', string.Concat(Enumerable.Range(0, 5).Select(i => Row(main, i))));
		Assert.False(HasRun(main));
	}

	[Fact]
	public void ASwapThatMakesNoRunGlidesBack()
	{
		MainScript main = Play();
		Lay(main, Base);
		GameObject a = main.types[0, 0], b = main.types[0, 1];
		Host.Swipe(0, 0, "right");
		Host.Wait(0.4f);
		Assert.Same(a, main.types[0, 0]);
		Assert.Same(b, main.types[0, 1]);
		Assert.Equal(main.GreedToWorldPositionTypes(new Vector2(0, 0)), a.transform.position);
		Assert.Equal(main.GreedToWorldPositionTypes(new Vector2(0, 1)), b.transform.position);
		Assert.Equal(new Vector2(0, 1), b.GetComponent<TypeScript>().currentGreed);
		Assert.Equal("12341", Row(main, 0));
		Assert.False(main.bIsFindingMatch);
		Assert.Empty(Breads());

		// While a match is being worked out no drag starts.
		main.bIsFindingMatch = true;
		Host.Swipe(4, 2, "right");
		Assert.Equal("22124", Row(main, 4));
	}

	[Fact]
	public void TheShuttersPauseResumeOpenAndClose()
	{
		MainScript main = Play();
		TopKerkere top = GameObject.Find("TopKerkere").GetComponent<TopKerkere>();
		Host.Click("TopKerkereButton");
		Host.Wait(1);
		Assert.True(top.bIsDown);
		Assert.Equal(0, Time.timeScale);
		Assert.True(main.disablere.renderer.enabled);
		Host.Click("TopKerkereButton");
		Host.Wait(1);
		Assert.False(top.bIsDown);
		Assert.Equal(1, Time.timeScale);
		Assert.False(main.disablere.collider.enabled);

		Host.Drag("TopKerkere", 0, -30);
		Host.Wait(1);
		Assert.True(top.bIsDown);
		Assert.Equal(0, Time.timeScale);
		Host.Click("TopKerkereButton");
		Host.Wait(1);

		BottomKerkere bottom = GameObject.Find("BottomKerkere").GetComponent<BottomKerkere>();
		Host.Click("BottomKerkereButton");
		Host.Wait(1);
		Assert.True(bottom.bIsDown);
		Assert.Equal(1, Time.timeScale);
		Host.Drag("BottomKerkere", 0, -30);
		Host.Wait(1);
		Assert.False(bottom.bIsDown);
		Host.Drag("BottomKerkere", 0, 30);
		Host.Wait(1);
		Assert.True(bottom.bIsDown);
	}

	// The Disabler that the lowered shutter raises lies in front of the board: a swipe presses it, not the tile.
	[Fact]
	public void WhileTheShutterPausesTheLevelASwipeMovesNoTile()
	{
		MainScript main = Play();
		Lay(main, Base);
		Host.Click("TopKerkereButton");
		Host.Wait(1);
		Assert.Equal("no tap landed on the tile at 4,2: it hit Disabler", Host.Execute("swipe 4 2 right"));
		Assert.Equal("22124", Row(main, 4));
	}

	[Fact]
	public void EscapeLowersTheTopShutterThenLeavesToTheMap()
	{
		Play();
		Host.Escape();
		Host.Wait(1);
		Assert.True(GameObject.Find("TopKerkere").GetComponent<TopKerkere>().bIsDown);
		Assert.Equal(0, Time.timeScale);
		Host.Escape();
		Assert.Equal("TehranLevels", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);

		// On the pre-level screen and after the match Escape leaves at once.
		GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().SetNextLevel("Tehran1");
		Host.Load("MainLevel");
		Host.Escape();
		Assert.Equal("TehranLevels", Application.loadedLevelName);
		MainScript main = Play();
		main.bMatchFinished = true;
		Host.Escape();
		Assert.Equal("TehranLevels", Application.loadedLevelName);
	}

	[Fact]
	public void FindMatchScoresRunsAndCrossingsByTheirTotal()
	{
		// Four in a row: chain bread.
		MainScript main = Play();
		Lay(main, "12341", "34123", "12341", "34123", "22224");
		Assert.True(main.FindMatch());
		Assert.Equal(EBreadType.Chain, Breads().Single().GetComponent<Bread>().type);
		Assert.Equal(1, main.fourMatch);

		// Five: splash bread, then the first two rows are cleared into bread.
		main = Play();
		Lay(main, "12341", "34123", "12341", "34123", "22222");
		main.FindMatch();
		Assert.Equal(EBreadType.Splash, Breads().Single().GetComponent<Bread>().type);
		Assert.True(main.bFound5Match);
		Host.Wait(1.5f);
		string state = Host.State();
		Assert.Contains("FiveMatch", state);
		Assert.Equal(15, state.Split(' ', ',').Count(w => w == "SpawnBread"));

		// A crossing of four and three (6) turns the whole board into bread.
		main = Play();
		Lay(main, "12341", "34123", "12341", "14123", "11114");
		main.FindMatch();
		Assert.Equal(1, main.sixMatch);
		Host.Wait(1);
		Assert.Equal(25, Played("SpawnBread"));
		Assert.Equal(0, main.threeMatch + main.fourMatch);

		// A crossing of four and four (7) raises the gold to the next star.
		main = Play();
		Lay(main, "22341", "14123", "12341", "14123", "11114");
		main.FindMatch();
		Assert.Equal(1, main.sevenMatch);
		Assert.Equal(100, main.gold);
		Assert.Equal(EBreadType.Normal, Breads().Single().GetComponent<Bread>().type);
	}

	[Fact]
	public void AFreshFillHasNoRunAndMakeNoMatchAvoidsThem()
	{
		MainScript main = Play(settle: false);
		Assert.False(HasRun(main)); // before the opening check
		// (2,2) between a pair to its left and a pair below it never gets either of their cakes.
		Lay(main, "12341", "34123", "11241", "34323", "22324");
		for (int i = 0; i < 40; i++)
			Assert.DoesNotContain(main.MakeNoMatch(new Vector2(2, 2)), new[] { "cake1", "cake3" });
	}

	[Fact]
	public void ABoardWithNoMoveLeftIsShuffled()
	{
		MainScript main = Play();
		Lay(main, "12121", "34343", "12121", "34343", "12121");
		Assert.False(main.WillThereBeMatch());
		Assert.True(main.FindMatch());
		Assert.False(main.types[0, 0].renderer.enabled);
		Settle(main);
		Assert.DoesNotContain('.', string.Concat(Enumerable.Range(0, 5).Select(i => Row(main, i))));
		Assert.False(HasRun(main));
		Assert.True(main.WillThereBeMatch());
		Assert.Empty(Breads());
	}

	[Fact]
	public void FillTypesDropsTilesTowardRowZero()
	{
		MainScript main = Play();
		Lay(main, Base);
		main.types[1, 0].GetComponent<TypeScript>().DestroyIt(3);
		main.types[2, 0].GetComponent<TypeScript>().DestroyIt(3);
		main.StartCoroutine(main.FillTypes());
		Host.Wait(0.2f);
		Assert.StartsWith("132", Column(main, 0));
		Assert.Equal("Cake3", main.types[1, 0].GetComponent<tk2dSprite>().spriteName);
		Assert.DoesNotContain('.', Column(main, 0));
		Assert.Equal("4123", Row(main, 1).Substring(1));
	}
}
