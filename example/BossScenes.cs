using UnityEngine;

// The boss level's data scene (TehranBoss, index 9): its level object (no waves; star golds read as seconds) and the boss prefab.
// The boss box (50 x 40) stays inside its customer cell's column (60 apart), so only bread flying up that column hits it.
public static class BossScenes
{
	public static void Register()
	{
		Engine.RegisterScene("TehranBoss", 9, BuildTehranBoss);
	}

	static void BuildTehranBoss()
	{
		level data = Build.Add<level>(Build.Obj("Level", Vector3.zero, null, "NextLevel"));
		data.oneStarGold = 90;
		data.twoStarGold = 60;
		data.threeStarGold = 40;
		data.nextLevelName = "";
		data.nextCityName = "";
		data.preLevelUnitPicOne = EnumUnits.Boss1;

		GameObject boss = Build.Box(Build.Sprite("Boss1", Vector3.zero, "Boss1"), 50, 40);
		// Boss1Script.Start scales the child of the first child.
		GameObject barBG = Build.Sprite("StrengthBarBG", new Vector3(0, 30, -1), "StrengthBarBG", boss);
		Build.Sprite("StrengthBar", new Vector3(0, 30, -2), "StrengthBar", barBG);
		Build.Animator(boss, ("Idle", 0.5f, true), ("Blink", 0.3f, false), ("AfterBlink", 0.3f, false),
			("Rest", 0.5f, true), ("Defeat", 0.5f, false), ("Victory", 0.5f, false));
		Boss1Script script = Build.Add<Boss1Script>(boss);
		script.neededBread = 5;
		script.blinkStrengthDecrease = 20;
		script.waitTime = 3;
		script.TextMeshPrefab = Build.Prefab(Build.Text("BreadsLeft", Vector3.zero));
		script.breadsLeftTextPos = LevelScenes.LevelView + new Vector3(160, 380, 90);
		script.timerTextPosition = LevelScenes.LevelView + new Vector3(-160, 380, 90);
		script.breathingAudio = Build.Clip("BossBreathing");
		script.blinkingAudio = Build.Clip("BossBlink");
		script.loseAudio = Build.Clip("BossLose");
		script.winAudio = Build.Clip("BossWin");
		data.boss = Build.Prefab(boss);
	}
}
