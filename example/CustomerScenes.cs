/*
 * Registers three level data scenes; each builder creates one object tagged NextLevel whose level
 * component holds the waves, sales, star gold thresholds, next level and next city. Level also
 * derives the pre-level customer pictures from the waves, so every spawn tag must be an EnumUnits
 * name. AddCustomerPrefabs is called by LevelScenes while MainLevel is built, and fills a
 * MainScript with the customer prefabs, the gold bar and the Isfahan intro.
 */
using UnityEngine;

// The level data scenes of normal levels (Tehran1 6, Tehran2 7, IsfahanLevelOne 8) and what MainLevel needs for
// customers: their prefabs, the gold bar (TimeScroller) and IsfahanLevelOne's intro.
public static class CustomerScenes
{
	public static void Register()
	{
		// Arguments in order: one, two and three star gold, next level name, next city name, the
		// sales, then the waves.
		Engine.RegisterScene("Tehran1", 6, () => Level(100, 200, 300, "Tehran2", "",
			new[] { Sale(100, 5, 200) },
			Wave(1, 50, Spawn("Unit1", 0, 0, 2), Spawn("Unit2", 2, 1, 2), Spawn("Unit3", 4, 2, 2)),
			Wave(12, 50, Spawn("Unit4", 1, 0, 2), Spawn("SpecialUnit1", 2, 1, 3))));
		Engine.RegisterScene("Tehran2", 7, () => Level(150, 300, 450, "TehranBoss", "Isfahan",
			new[] { Sale(100, 5, 200), Sale(150, 5, 150) },
			Wave(1, 50, Spawn("Unit2", 0, 0, 2), Spawn("Unit5", 1, 1, 2), Spawn("SpecialUnit2", 3, 2, 3)),
			Wave(10, 60, Spawn("Unit3", 2, 0, 3), Spawn("Unit4", 4, 1, 2), Spawn("Unit1", 0, 2, 2)),
			Wave(10, 70, Spawn("SpecialUnit3", 0, 0, 4), Spawn("Unit5", 3, 1, 3))));
		Engine.RegisterScene("IsfahanLevelOne", 8, () => Level(100, 250, 400, "", "",
			new[] { Sale(200, 6, 200) },
			Wave(1, 50, Spawn("Unit3", 1, 0, 2), Spawn("Unit4", 3, 1, 2)),
			Wave(10, 80, Spawn("SpecialUnit1", 0, 0, 3), Spawn("Unit2", 4, 1, 3))));
	}

	static void Level(int one, int two, int three, string nextLevelName, string nextCityName, FastWaveModifier[] sales, params Wave[] waves)
	{
		level data = Build.Add<level>(Build.Obj("Level", Vector3.zero, null, "NextLevel"));
		// The waves passed in are added by reference, so the picture loop below reads the same
		// spawn lists the level keeps.
		data.unitSpawnList.AddRange(waves);
		data.sales.AddRange(sales);
		data.oneStarGold = one;
		data.twoStarGold = two;
		data.threeStarGold = three;
		data.nextLevelName = nextLevelName;
		data.nextCityName = nextCityName;
		// The pre-level screen shows the customers that come.
		var pics = new System.Collections.Generic.List<EnumUnits>();
		foreach (Wave w in waves)
			foreach (UnitSpawn s in w.unitSpawnList)
				if (!pics.Contains((EnumUnits)System.Enum.Parse(typeof(EnumUnits), s.unitTag)))
					pics.Add((EnumUnits)System.Enum.Parse(typeof(EnumUnits), s.unitTag));
		while (pics.Count < 6) pics.Add(EnumUnits.none);
		data.preLevelUnitPicOne = pics[0]; data.preLevelUnitPicTwo = pics[1]; data.preLevelUnitPicThree = pics[2];
		data.preLevelUnitPicFour = pics[3]; data.preLevelUnitPicFive = pics[4]; data.preLevelUnitPicSix = pics[5];
	}

	static FastWaveModifier Sale(int award, float duration, float goldScale)
	{
		return new FastWaveModifier { award = award, duration = duration, goldScale = goldScale };
	}

	// waveSpawnTime: the first wave's counts from the Start, each later one's from the wave before.
	static Wave Wave(float time, int award, params UnitSpawn[] spawns)
	{
		Wave w = new Wave { waveSpawnTime = time, waveFastSpawnAward = award };
		w.unitSpawnList.AddRange(spawns);
		return w;
	}

	static UnitSpawn Spawn(string tag, int line, float time, int need, float waitTime = 12)
	{
		// line and time are assigned after the constructor; waitTime is 12 unless a caller passes
		// another value.
		return new UnitSpawn(tag, waitTime, need, 0) { line = line, time = time };
	}

	static GameObject Customer(string tag, string breadTag, float width, int gold)
	{
		// The tag serves as the object's name, its sprite and its tag, and the box is 40 high.
		GameObject go = Build.Box(Build.Sprite(tag, Vector3.zero, tag, null, tag), width, 40);
		Build.Animator(go, ("Walk", 0.5f, true));
		// The Special prefix alone decides whether the prefab gets SpecialUnit or unit.
		unit u = tag.StartsWith("Special") ? go.AddComponent<SpecialUnit>() : go.AddComponent<unit>();
		u.neededBreadTag = breadTag;
		u.killGoldEarn = gold;
		// killGoldEarn and threeStarWinGold both get the same gold value: 50 for normal customers,
		// 100 for special ones.
		u.threeStarWinGold = gold;
		// The need text is a child 25 above the customer's centre and slightly in front of it.
		u.neededBreadText = Build.Text("Need", new Vector3(0, 25, -1), "", go);
		return Build.Prefab(go);
	}

	public static void AddCustomerPrefabs(MainScript main)
	{
		// Boxes narrower than a lane (60), so bread flying up a column reaches only its own lane.
		string[] cakes = { "cake1", "cake2", "cake3", "cake4", "cake1" };
		for (int i = 0; i < 5; i++)
			main.UnitPrefabs[i] = Customer("Unit" + (i + 1), cakes[i], 50, 50);
		for (int i = 0; i < 3; i++)
			main.SpecialUnitPrefabs[i] = Customer("SpecialUnit" + (i + 1), cakes[i + 1], 110, 100);

		GameObject scroller = Build.Obj("TimeScroller", LevelScenes.LevelView + new Vector3(-100, 450, 90));
		TimeScroller time = Build.Add<TimeScroller>(scroller);
		// The bar and both star marks start at the scroller's own position and are its children.
		time.bar = Build.Sprite("TimeScrollerBar", scroller.transform.position, "GoldBar", scroller);
		time.oneStarMark = Build.Sprite("OneStarMark", scroller.transform.position, "StarMark", scroller);
		time.twoStarMark = Build.Sprite("TwoStarMark", scroller.transform.position, "StarMark", scroller);
		main.timeScroller = scroller;

		GameObject intro = Build.Obj("IsfahanTutorialOne", Vector3.zero);
		IsfahanTutorialOne tutorial = Build.Add<IsfahanTutorialOne>(intro);
		// The intro message sends Touched to the intro object; its 100 x 60 button box is then
		// widened to 600 x 400.
		tutorial.sale = Build.Button("IsfahanOneMessage", Vector3.zero, intro, "Touched", intro);
		tutorial.sale.GetComponent<Collider>().size = new Vector3(600, 400, 1);
		main.isfahanOnePrefab = Build.Prefab(intro);
	}
}
