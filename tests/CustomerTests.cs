using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;

public class CustomerTests
{
	// The player has won the levels before this one, taps it on its city map and presses Start on its pre-level screen.
	static MainScript Play(string levelName, string map = "TehranLevels")
	{
		Host.Boot();
		if (levelName.StartsWith("Tehran"))
			PlayerPrefs.SetInt("TehranTutorial", 3);
		if (levelName == "Tehran2")
			PlayerPrefs.SetInt("Tehran1", 3);
		Host.Load(map);
		Assert.True(Host.Click(levelName));
		Host.Wait(1.5f);
		if (!Host.Click("Start")) // Tehran2 first shows its new customer
		{
			Host.Click("UnitMessageButton");
			Host.Wait(0.6f);
			Assert.True(Host.Click("Start"));
		}
		return GameObject.FindGameObjectWithTag("MainScript").GetComponent<MainScript>();
	}

	static List<unit> Customers(MainScript main)
	{
		var list = new List<unit>();
		foreach (GameObject go in main.units)
			if (go != null && !list.Contains(go.GetComponent<unit>()))
				list.Add(go.GetComponent<unit>());
		return list;
	}

	static unit WaitForCustomer(MainScript main, float seconds = 5)
	{
		for (float t = 0; t < seconds && Customers(main).Count == 0; t += 0.1f)
			Host.Wait(0.1f);
		return Customers(main).First();
	}

	// Feeds the customers that come (count of them, or all), once each stands at the end of its lane.
	static void FeedAll(MainScript main, int count = 99)
	{
		for (int i = 0; i < 600 && !main.bMatchFinished && main.successfulUnitKills < count; i++)
		{
			foreach (unit u in Customers(main))
				if (u.bReachedEndOfQueue && main.successfulUnitKills < count)
					u.BreadReceived(u.neededBreadAmount, u.neededBreadTag);
			Host.Wait(0.1f);
		}
	}

	static void Fly(MainScript main, string tag, EBreadType type, int lane)
	{
		main.SpawnBread(tag, type, main.GreedToWorldPositionTypes(new Vector2(0, lane)));
		Host.Wait(0.5f);
	}

	[Fact]
	public void ACustomerComesTakesItsBreadPaysAndLeaves()
	{
		MainScript main = Play("Tehran1");
		unit u = WaitForCustomer(main);
		Assert.Equal("Unit1", u.tag);
		Assert.Contains("customer Unit1(Clone) at ", Host.State());
		Host.Wait(2);
		Assert.True(u.currentGreed.x > 0);
		Fly(main, "cake1", EBreadType.Normal, 0);
		Assert.Equal(1, u.neededBreadAmount);
		Fly(main, "cake1", EBreadType.Normal, 0);
		Assert.True(u == null);
		Assert.Equal(50, main.gold);
		Assert.Equal(1, main.successfulUnitKills);
		Assert.DoesNotContain("Unit1(Clone)", Host.State());
	}

	[Fact]
	public void TheSaleCallsTheNextWaveAndSpeedsTheGameUp()
	{
		MainScript main = Play("Tehran1");
		WaitForCustomer(main);
		Host.Click("FastWaveButton");
		Assert.Equal(150, main.gold); // the sale's 100 and the next wave's 50
		Assert.Contains("+150", Host.State());
		Assert.Equal(2, Time.timeScale);
		Assert.False(main.fastWaveButton.collider.enabled);
		Host.Wait(1);
		Assert.Contains(Customers(main), u => u.tag == "SpecialUnit1");
		Host.Wait(3); // 5 s of sale at double speed
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(main.sales);
		Assert.False(main.fastWaveButton.collider.enabled); // no sale left
	}

	[Fact]
	public void ServingEveryoneWinsTheLevelWithItsStars()
	{
		MainScript main = Play("Tehran1");
		FeedAll(main);
		Host.Wait(3);
		Assert.Equal(300, main.gold);
		Assert.Equal(3, PlayerPrefs.GetInt("Tehran1"));
		Assert.Equal(300, PlayerPrefs.GetInt("Tehran1Score"));
		Assert.Equal(LevelScenes.LevelView.x, main.winMenuLevel.transform.position.x);
		string state = Host.State();
		Assert.Contains("text GameText(Clone): 300", state);
		Assert.Contains("sprite Star3: FullStar", state);
		Assert.Contains("ThreeStars", state);
		Assert.True(main.rateusPopup.activeSelf);
		Host.Click("No");
		Assert.False(main.rateusPopup.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	// The country map: a reached city's tap opens its level map; before Tehran2 is won, Isfahan's does nothing.
	[Fact]
	public void WinningTehran2UnlocksIsfahanOnTheCountryMap()
	{
		Host.Boot();
		Host.Load("LevelSelection");
		Host.Click("Iran");
		Host.Click("Isfahan");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		MainScript main = Play("Tehran2");
		FeedAll(main);
		Host.Wait(3);
		Assert.True(PlayerPrefs.GetInt("Tehran2") > 0);
		Host.Load("LevelSelection");
		Host.Click("Iran");
		Host.Click("Isfahan");
		Assert.Equal("IsfahanLevels", Application.loadedLevelName);
	}

	[Fact]
	public void TooLittleGoldLosesTheLevel()
	{
		MainScript main = Play("Tehran1");
		// Only the first customer is fed; the others leave unserved.
		int fed = 0;
		for (int i = 0; i < 600 && !main.bMatchFinished; i++)
		{
			foreach (unit u in Customers(main))
				if (fed == 0) { u.BreadReceived(u.neededBreadAmount, u.neededBreadTag); fed++; }
			Host.Wait(0.1f);
		}
		Host.Wait(2);
		Assert.Equal(50, main.gold);
		Assert.Equal(4, main.unsuccessfulUnitKills);
		Assert.Equal(LevelScenes.LevelView.x, main.lostMenuLevel.transform.position.x);
		Assert.Contains("text GameText(Clone): 50", Host.State());
		Assert.False(PlayerPrefs.HasKey("Tehran1"));
		Assert.False(Host.Click("Next")); // the win menu's, off screen
		Assert.Equal("MainLevel", Application.loadedLevelName);
	}

	[Fact]
	public void IsfahanOneShowsItsIntroFirst()
	{
		MainScript main = Play("IsfahanLevelOne", "IsfahanLevels");
		Host.Wait(3);
		Assert.Empty(Customers(main));
		Assert.True(main.disablere.collider.enabled);
		Assert.True(Host.Click("IsfahanOneMessage"));
		Assert.False(main.disablere.collider.enabled);
		Assert.Equal("Unit3", WaitForCustomer(main).tag);
		Assert.Null(GameObject.Find("IsfahanOneMessage"));
	}

	static List<unit> WaitAtEnds(MainScript main, int count)
	{
		for (int i = 0; i < 100 && Customers(main).Count(u => u.bReachedEndOfQueue) < count; i++)
			Host.Wait(0.1f);
		return Customers(main).OrderBy(u => u.currentGreed.y).ToList();
	}

	[Fact]
	public void BreadKindsWrongChainAndSplash()
	{
		MainScript main = Play("Tehran2");
		List<unit> c = WaitAtEnds(main, 3); // Unit2 lane 0 (cake2), Unit5 lane 1, SpecialUnit2 lanes 3-4
		Fly(main, "cake1", EBreadType.Normal, 0); // wrong bread: flies on past Unit2
		Assert.Equal(2, c[0].neededBreadAmount);
		Host.Wait(1.2f);
		Assert.Equal(1, main.outOfSceneBreads);
		// Chain: from the customer it hit it flies on to one it has not fed yet, whatever bread that one needs.
		main.SpawnBread("cake2", EBreadType.Chain, main.GreedToWorldPositionTypes(new Vector2(0, 0)));
		Host.Wait(0.25f);
		Assert.Equal(1, c[0].neededBreadAmount);
		ChainBread chain = Engine.SceneObjects.Select(o => o.GetComponent<ChainBread>()).Single(b => b != null);
		for (int i = 0; i < 20; i++)
		{
			chain.findARandomUnit();
			Assert.NotEqual(c[0].gameObject, chain.currentDestActor);
		}
		Host.Wait(1);
		Assert.True(chain == null);
		Assert.Equal(2 + 3 - 1, c[1].neededBreadAmount + c[2].neededBreadAmount); // Unit5 (cake1) or SpecialUnit2 (cake3)
		// Splash: a piece for each near customer (Unit5, 60 away), none for the special one (210 away).
		int[] before = { c[1].neededBreadAmount, c[2].neededBreadAmount };
		Fly(main, "cake2", EBreadType.Splash, 0);
		Assert.True(c[0] == null);
		Assert.Equal(before[0] - 1, c[1].neededBreadAmount);
		Assert.Equal(before[1], c[2].neededBreadAmount);
	}

	[Fact]
	public void ACustomerHoldsOnlyTheCellsItStandsIn()
	{
		MainScript main = Play("Tehran1");
		unit u = WaitForCustomer(main);
		Host.Wait(0.6f);
		Assert.True(u.currentGreed.x >= 1);
		Assert.Null(main.units[0, 0]); // left as it set off
		Assert.Same(u.gameObject, main.units[(int)u.currentGreed.x, 0]);
		Assert.Equal(1, main.units.Cast<GameObject>().Count(g => g == u.gameObject));
		FeedAll(main, 3); // the first wave's three, then the second comes
		unit special = WaitAtEnds(main, 2).Single(c => c is SpecialUnit);
		Assert.Equal(new Vector2(4, 2), special.currentGreed);
		Assert.Same(main.units[4, 2], main.units[4, 3]);
		Assert.Equal(main.GreedToWorldPositionSpecialUnits(new Vector2(4, 2)), special.transform.position);
		special.BreadReceived(3, special.neededBreadTag);
		Assert.Null(main.units[4, 2]);
		Assert.Null(main.units[4, 3]);
	}

	[Fact]
	public void WavesStartOnTimeOrAtOnceWhenTheFieldIsEmpty()
	{
		MainScript main = Play("Tehran1");
		main.waves[0].unitSpawnList.Insert(1, new UnitSpawn("", 0, 0, 0)); // a blank entry is dropped
		float start = Time.time;
		Host.Wait(0.8f);
		Assert.Empty(Customers(main)); // the first wave comes 1 s after Start
		WaitForCustomer(main);
		Assert.Single(Customers(main)); // the entry after the blank one keeps its second
		FeedAll(main, 3);
		// The second wave is due 12 s after the first; with the field empty it comes at once.
		unit next = WaitForCustomer(main, 1.5f);
		Assert.True(Time.time - start < 8);
		Assert.Equal("Unit4", next.tag);
		Assert.Single(Customers(main)); // the last wave's entries keep their times too
		Host.Wait(1.5f);
		Assert.Contains(Customers(main), u => u.tag == "SpecialUnit1");
	}

	[Fact]
	public void TwoStarsOfGoldAreSavedWithoutTheScore()
	{
		MainScript main = Play("Tehran1");
		Assert.Equal(0, main.timeScroller.GetComponent<TimeScroller>().bar.transform.localScale.x);
		FeedAll(main, 4); // 200 gold: two stars, the rest leave unserved
		Assert.Equal(200f / 300, main.timeScroller.GetComponent<TimeScroller>().bar.transform.localScale.x, 3);
		Host.Wait(15);
		Assert.Equal(2, PlayerPrefs.GetInt("Tehran1"));
		Assert.False(PlayerPrefs.HasKey("Tehran1Score"));
		Assert.Contains("sprite Star2: FullStar", Host.State());
		Assert.Contains("sprite Star3: EmptyStar", Host.State());
	}

	[Fact]
	public void TheSaleScalesGoldUntilItEnds()
	{
		MainScript main = Play("Tehran2");
		List<unit> c = WaitAtEnds(main, 3);
		Host.Click("FastWaveButton");
		int gold = main.gold;
		c[0].BreadReceived(2, c[0].neededBreadTag);
		Assert.Equal(gold + 100, main.gold); // 50 at 200 %
		Host.Wait(2.6f); // 5 s at SaleTimeScale 2
		c[1].BreadReceived(2, c[1].neededBreadTag);
		Assert.Equal(gold + 150, main.gold);
	}
}
