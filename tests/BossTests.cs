using System.Linq;
using Xunit;
using UnityEngine;

public class BossTests
{
	// The player has won the levels before the boss, taps it on the Tehran map and presses Start.
	static Boss1Script StartBoss()
	{
		Host.Boot();
		foreach (string won in new[] { "TehranTutorial", "Tehran1", "Tehran2" }) PlayerPrefs.SetInt(won, 3);
		Host.Load("TehranLevels");
		Assert.True(Host.Click("TehranBoss"));
		Host.Wait(2);
		Assert.True(Host.Click("Start"));
		return GameObject.Find("Boss1(Clone)").GetComponent<Boss1Script>();
	}

	static MainScript Main() { return GameObject.FindGameObjectWithTag("MainScript").GetComponent<MainScript>(); }

	static bool OnCell(Boss1Script boss)
	{
		// Exact vector equality over rows 1 to 4 and columns 0 to 4, so the boss counts only when
		// it sits precisely on a unit cell; row 0 is never checked.
		return Enumerable.Range(1, 4).Any(r => Enumerable.Range(0, 5).Any(c => Main().GreedToWorldPositionUnits(new Vector2(r, c)) == boss.transform.position));
	}

	/// <summary>
	/// Single throws unless the list holds exactly one text mesh.
	/// </summary>
	static string Text(System.Collections.Generic.List<GameObject> list) { return list.Single().GetComponent<tk2dTextMesh>().text; }

	// A bread thrown up the boss's column from below it, as a match there would throw it.
	static void Throw(Boss1Script boss, float wait)
	{
		Main().SpawnBread("cake1", EBreadType.Normal, boss.transform.position + new Vector3(0, -100, 0));
		Host.Wait(wait);
	}

	// Bread makes the awake boss blink until it rests, then the needed bread is thrown while it is tired.
	static Boss1Script Win()
	{
		Boss1Script boss = StartBoss();
		Host.Wait(1.2f);
		// Up to 20 throws 0.8 s apart bring the boss to rest; then up to 10 throws 0.4 s apart run
		// until the destroyed boss compares false under Unity's object check, which the returned
		// reference still shows.
		for (int i = 0; i < 20 && !boss.bIsTired; i++) Throw(boss, 0.8f);
		for (int i = 0; i < 10 && boss; i++) Throw(boss, 0.4f);
		Host.Wait(0.2f);
		return boss;
	}

	[Fact]
	public void BossStandsOnACellShowsBreadAndTimeLeftAndBlinksWithStrength()
	{
		Boss1Script boss = StartBoss();
		MainScript main = Main();
		Assert.Equal("5", Text(boss.textList));
		Assert.Equal("90", Text(boss.timerTextList));
		Assert.True(OnCell(boss));
		Host.Wait(5.5f);
		Assert.True(OnCell(boss));
		Assert.InRange(boss.strengthPercent, 80, 99);
		Assert.Equal(boss.strengthPercent / 100, boss.strengthBar.transform.localScale.x, 3);
		Assert.Equal("StrengthBar", boss.strengthBar.name);
		// The timer text is the ceiling of the seconds left: 5.5 s after matchBeginTime it is 90 -
		// 5.5 = 84.5, shown as "85".
		Assert.Equal(Mathf.CeilToInt(90 - (Time.time - main.matchBeginTime)).ToString(), Text(boss.timerTextList));
		Assert.InRange(boss.remainingTime, 83, 85);
	}

	[Fact]
	public void AllBreadInTimeWinsWithStarsByTimeAndTheMenuRearranged()
	{
		Boss1Script boss = Win();
		Assert.False(boss);
		MainScript main = Main();
		Assert.Equal(3, PlayerPrefs.GetInt("TehranBoss"));
		Assert.InRange(PlayerPrefs.GetInt("TehranBossScore"), 5, 40);
		// On a win the menu moves to menusLoc without its LevelSelection and MainMenu children;
		// Next lies 200 right of menusLoc and Restart 100 right of it.
		Assert.Equal(main.menusLoc, main.winMenuLevel.transform.position);
		string[] left = main.winMenuLevel.transform.Cast<Transform>().Select(t => t.name).ToArray();
		Assert.DoesNotContain("LevelSelection", left);
		Assert.DoesNotContain("MainMenu", left);
		Assert.Equal("InitFinalMesssage", GameObject.Find("Next").GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
		Assert.Equal(main.menusLoc.x + 100 + 100, GameObject.Find("Next").transform.position.x, 1);
		Assert.Equal(main.menusLoc.x - 20 + 120, GameObject.Find("Restart").transform.position.x, 1);
	}

	[Fact]
	public void RunningOutOfTimeLosesWithTheDefeatAnimationAndNoScoreTitle()
	{
		Boss1Script boss = StartBoss();
		MainScript main = Main();
		Host.Wait(95);
		Assert.Equal("0", Text(boss.timerTextList));
		Assert.Equal("Defeat", boss.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.False(boss.collider.enabled);
		Assert.Equal(main.menusLoc, main.lostMenuLevel.transform.position);
		Assert.False(GameObject.Find("ScoreTitle").renderer.enabled);
		Assert.False(PlayerPrefs.HasKey("TehranBoss"));
	}

	[Fact]
	public void NextAfterTheBossWinShowsTheFinalMessage()
	{
		Win();
		MainScript main = Main();
		Assert.True(Host.Click("Next"));
		Assert.NotNull(GameObject.Find("FinalMessagePicture(Clone)"));
		Assert.Equal(-35, main.disablere.transform.position.z);
		// The first click on the final message is refused; 0.2 s later it is taken and leads back
		// to the Tehran map.
		Assert.False(Host.Click("FinalMessage"));
		Host.Wait(0.2f);
		Assert.True(Host.Click("FinalMessage"));
		Assert.Equal("TehranLevels", Application.loadedLevelName);
	}

	[Fact]
	public void RegenAndBlinkIntervalFollowStrength()
	{
		Boss1Script boss = StartBoss();
		Host.Wait(1.2f);
		// The three pairs lie on two lines, regen = 20 - 0.15 × strength and interval = 1 + 0.03 ×
		// strength: at 50 that gives 12.5 and 2.5. Values in between are not checked.
		foreach (var (strength, regen, interval) in new[] { (100f, 5f, 4f), (50f, 12.5f, 2.5f), (0f, 20f, 1f) })
		{
			boss.SetStrengthPercent(strength);
			Assert.Equal(regen, boss.GetCurrentRegen(), 3);
			// 0.01 s short of the interval CheckBlink leaves the collider on; 0.01 s past it the
			// boss blinks, and Enable undoes that before the next pair.
			boss.lastBlinkTime = Time.time - interval + 0.01f;
			boss.CheckBlink();
			Assert.True(boss.collider.enabled);
			boss.lastBlinkTime = Time.time - interval - 0.01f;
			boss.CheckBlink();
			Assert.False(boss.collider.enabled);
			Assert.False(boss.IsInvoking("MyUpdate")); // paused until the blink ends
			boss.Enable();
		}
	}

	[Fact]
	public void StrengthIsClampedSoTheBossRestsAtExactlyZero()
	{
		Boss1Script boss = StartBoss();
		Host.Wait(1.2f);
		boss.SetStrengthPercent(150);
		Assert.Equal(100, boss.strengthPercent);
		boss.SetStrengthPercent(50);
		// Each blink costs 20: 50 drops to 30, and 15 would reach -5 but is clamped to 0, which
		// stops Regen and rests the boss within 0.6 s; after 5 s of rest it is back at 100.
		boss.blink();
		Assert.Equal(30, boss.strengthPercent);
		Assert.Equal("AfterBlink", boss.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Host.Wait(0.5f);
		boss.SetStrengthPercent(15);
		boss.blink();
		Assert.Equal(0, boss.strengthPercent);
		Assert.False(boss.IsInvoking("Regen"));
		Host.Wait(0.6f);
		Assert.True(boss.bIsTired);
		Assert.Equal("Rest", boss.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Host.Wait(5);
		Assert.False(boss.bIsTired);
		Assert.Equal(100, boss.strengthPercent);
	}

	[Fact]
	public void BreadCountsOnlyAsItLeavesTheTiredBoss()
	{
		Boss1Script boss = StartBoss();
		Host.Wait(1.2f);
		Throw(boss, 0.8f);
		// Bread against the awake boss leaves neededBread at 5 and only costs strength; after a
		// blink from 10 to 0 tires it, one bread lowers the count to 4 and is used up.
		Assert.Equal(5, boss.neededBread);
		Assert.InRange(boss.strengthPercent, 70, 90);
		boss.SetStrengthPercent(10);
		boss.blink();
		Host.Wait(0.6f);
		Throw(boss, 0.5f);
		Assert.Equal(4, boss.neededBread);
		Assert.Equal("4", Text(boss.textList));
		Assert.Null(GameObject.Find("Bread(Clone)"));
		// The last bread wins even when the rest ends before the Victory clip does.
		boss.neededBread = 1;
		Throw(boss, 0);
		// Polls in 0.02 s steps for at most 1 s until the last bread is counted.
		for (int i = 0; i < 50 && boss.neededBread > 0; i++) Host.Wait(0.02f);
		boss.SetStrengthPercent(99);
		Host.Wait(0.6f);
		Assert.False(boss);
		Assert.Equal(Main().menusLoc, Main().winMenuLevel.transform.position);
	}
}
