/*
 * Runs one level of a two-board game: a grid of tagged tiles, where lines of three or more are
 * cleared into bread objects, and a grid of units that enter at row 0 of a column and advance one
 * row at a time. Waves copied from the level object feed one queue per column through SpawnUnit,
 * which InitAssets schedules every 0.5 s alongside CheckMoves every 0.25 s. Tile clearing runs as
 * a chain: FindMatch starts DestroyMatches or Shuffle, both end in FillTypes, and FillTypes calls
 * FindMatch, FiveMatchAction or SpecialBreadAction, which start the next round until FindMatch
 * finds nothing. When waves and units run out, gold against the level's star thresholds decides
 * between the win and lose menus, and the result is saved in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class MainScript : MonoBehaviour
{
	/// <summary>
	/// Row and column counts of the unit grid; units, unitGreedArray and one UnitQueue per column
	/// are sized from them in Start.
	/// </summary>
	public int tedadSatrhaUnitha = 5;
	public int tedadSotoonhaUnitha = 5;
	
	/// <summary>
	/// Unit occupancy indexed [row, column]. A unit enters at row 0 of its column; a special unit
	/// is stored in two side-by-side cells of one row, so the same GameObject can be met twice in a
	/// scan.
	/// </summary>
	public GameObject[,] units;
	
	/// <summary>
	/// Units are picked by tag: getPrefabIndex returns the first prefab whose tag equals a spawn
	/// entry's unitTag, and CheckUnitQueue drops entries whose tag is in neither array.
	/// </summary>
	public GameObject[] UnitPrefabs = new GameObject[5];
	public GameObject[] SpecialUnitPrefabs = new GameObject[3];
	/// <summary>
	/// Origin and spacing of the unit grid; GreedToWorldPositionUnits turns a cell into a position
	/// from these.
	/// </summary>
	public float unit1XPosition = 140;
	public float unit1YPosition = 500;
	public float columnOffsetUnit = 60;
	public float rowOffsetUnit = 20;
	
	/// <summary>
	/// Tile prefabs, also chosen by tag. FillTypes uses MakeNoMatch only when there are four or
	/// more of them, and chooses a random tag otherwise.
	/// </summary>
	public GameObject[] typePrefabs;
	public int tedadSatrhaTypeha = 5;
	public int tedadSotoonhaTypeha = 5;
	public float Type1XPosition;
	public float Type1YPosition;
	public float rowOffsetType;
	public float columnOffsetType;
	/// <summary>
	/// Tile grid indexed [row, column]; cells are created once and then reused, and FillTypes and
	/// Shuffle treat a cell whose renderer is disabled as empty.
	/// </summary>
	internal GameObject[,] types;
	
	/// <summary>
	/// Set when FindMatch starts and cleared only when it finds no match while a move still exists,
	/// so it stays true for the whole clear-and-refill chain.
	/// </summary>
	internal bool bIsFindingMatch;
	internal Vector2 selectedGreed = new Vector2(-1,-1);
	
	public GameObject unitGreedPrefab;
	internal GameObject[,] unitGreedArray;
	
	public float matchBeginInternal;
	
	internal GameObject[,] typeGreedArray;
	public GameObject typeGreedPrefab;
	
	internal int successfulUnitKills;
	internal int unsuccessfulUnitKills;
	internal int outOfSceneBreads;
	internal int neededBreadReceived;
	
	public float delayDestroyType;
	public float delayMovingTypeToTop;
	public float delaySpawnType;
	public float delayMatchCheck;
	
	/// <summary>
	/// Kept between 0 and goldMax by UpdateGold; the level object's star thresholds are compared
	/// against it.
	/// </summary>
	public int gold = 0;
	internal int goldMax = 100000;
	public GameObject goldTextObject;
	
	/// <summary>
	/// Tallies of matches by size from SetMatchNumberVariable; every size outside 3 to 8 lands in
	/// nineMatch.
	/// </summary>
	internal int threeMatch;
	internal int fourMatch;
	internal int fiveMatch;
	internal int sixMatch;
	internal int sevenMatch;
	internal int eightMatch;
	internal int nineMatch;
	
	/// <summary>
	/// Turned on by Pause, LoadIsfahanOne and SetWinScore and off by UnPause; its renderer and
	/// collider always change together.
	/// </summary>
	public GameObject disablere;
	public GameObject levelCamera;
	public Vector3 levelCameraPosition;
	
	public GameObject timeText;
	public GameObject boss;
	/// <summary>
	/// Working copy of the level's waves. A waveSpawnTime of zero or more marks a wave not yet
	/// begun, relative to the wave before it except for the first; CheckWavesToBegin sets it to -1
	/// when the wave begins, and from then on its entries hold absolute game times.
	/// </summary>
	public List<Wave> waves = new List<Wave>();
	internal float lastWaveSpawnTime;
	/// <summary>
	/// One queue per unit column; only the head can spawn, so a head that cannot fit holds back
	/// every entry behind it.
	/// </summary>
	internal List<UnitQueue> unitQueues = new List<UnitQueue>();
	
	internal float matchBeginTime;
	
	public List<GameObject> matchParticles = new List<GameObject>();
	
	public GameObject lostMenuLevel;
	public GameObject winMenuLevel;
	
	public Vector3 menusLoc;
	
	internal List<GameObject> winScoreList = new List<GameObject>();
	internal List<GameObject> loseScoreList = new List<GameObject>();
	
	public GameObject timeScroller;
	
	public GameObject breadPrefab;
	public GameObject gameTextPrefab;
	
	public GameObject animatedCoin;
	
	internal List<GameObject> fastWaveText = new List<GameObject>();
	public GameObject fastTextPos;
	
	public GameObject fastWaveButton;
	
	internal bool bMatchFinished;
	
	public GameObject finishedNeededBreadPrefab;
	
	public GameObject loadGO;
	
	public float SaleTimeScale;
	
	/// <summary>
	/// Set by SetMatchNumberVariable for a match of five; FillTypes reads it after the next refill
	/// and FiveMatchAction clears it.
	/// </summary>
	internal bool bFound5Match;
	
	public GameObject[] endQueueBars;
	public GameObject[] endQueueBarBGs;
	internal Vector3[] endQueueBarUnitLocs = new Vector3[5];
	internal Vector3[] endQueueBarBGUnitLocs = new Vector3[5];
	
	public AudioClip spawnBreadAudio;
	public AudioClip matchingAudio;
	public AudioClip coinAudio;
	public AudioClip fiveMatchAudio;
	
	public List<AudioClip> lostAudios = new List<AudioClip>();
	public List<AudioClip> wonAudios = new List<AudioClip>();
	
	/// <summary>
	/// Seconds with no bread taken that end a streak and trigger Applause.
	/// </summary>
	public float breadTakingCounterBreak;
	/// <summary>
	/// Start time of the current bread streak, or -1 while no streak is running.
	/// </summary>
	internal float breadTakeCounterStartTime = -1;
	internal float lastBreadTakeTime;
	
	public List<AudioClip> applauseLevelOne = new List<AudioClip>();
	public List<AudioClip> applauseLevelTwo = new List<AudioClip>();
	public List<AudioClip> applauseLevelThree = new List<AudioClip>();
	public List<AudioClip> applauseLevelFour = new List<AudioClip>();
	public List<AudioClip> applauseLevelFive = new List<AudioClip>();
	public List<AudioClip> applauseLevelSix = new List<AudioClip>();
	public List<AudioClip> applauseLevelSeven = new List<AudioClip>();
	public List<AudioClip> applauseLevelEight = new List<AudioClip>();
	public List<AudioClip> applauseLevelNine = new List<AudioClip>();
	public List<AudioClip> applauseLevelTen = new List<AudioClip>();
	
	/// <summary>
	/// When bTookSpecialBreads is set and this tag is not empty, the next FillTypes clears every
	/// visible tile with this tag instead of searching for matches.
	/// </summary>
	internal string specialBreadTag;
	internal bool bTookSpecialBreads;
	
	public GameObject isfahanOnePrefab;
	
	public int willBeAdIndex;
	public int randomAdSystemIndex;
	public string upsightAI = "YOUR_UPSIGHT_APP_TOKEN";
	public string upsightAT = "YOUR_UPSIGHT_APP_SECRET";
    public string chartboostAI = "YOUR_CHARTBOOST_APP_ID";
	public string chartboostAS = "YOUR_CHARTBOOST_APP_SIGNATURE";
	public string appfloodAK = "YOUR_APPFLOOD_APP_KEY";
	public string appfloodSK = "YOUR_APPFLOOD_SECRET_KEY";
	
	private int rand;
	
	public GameObject rateusPopup;
	
	private int eg = 0;
	
	/// <summary>
	/// Sales in order of use; the head is the one Sale starts and DeactivateSale removes.
	/// </summary>
	internal List<FastWaveModifier> sales = new List<FastWaveModifier>();
	
	/// <summary>
	/// Adds one queue per unit column; Spawn and InitUnit index the queues by column, so this must
	/// run before them.
	/// </summary>
	public virtual void InitUnitQueues(){
		for(var i = 0 ; i < tedadSotoonhaUnitha ; i++)
			unitQueues.Add(new UnitQueue());
	}
	
	/// <summary>
	/// One spawn tick: drop exhausted waves, begin a due wave, move due entries into column queues,
	/// place queue heads on the grid, and, if nothing is on the grid, queued or begun while waves
	/// are still pending, call the next wave at once.
	/// </summary>
	public virtual void SpawnUnit(){
		if(CheckEmptyWaves())
			CheckWavesToBegin();
		CheckUnitQueue();
		Spawn();
		if(CheckEmptyScene() && waves.Count > 0)
			FastWave();
	}
	
	/// <summary>
	/// Removes every wave whose entry list is empty, pending or begun alike; the i-- after RemoveAt
	/// keeps the wave that shifts into slot i from being skipped. Returns whether any wave remains.
	/// </summary>
	public virtual bool CheckEmptyWaves(){
		for(var i = 0 ; i < waves.Count ; i++){
			if(waves[i].unitSpawnList.Count <= 0)
				waves.RemoveAt(i--);
		}
		return waves.Count > 0;
	}
	
	/// <summary>
	/// Looks only at the first pending wave; the break ends the search whether or not that wave is
	/// due, so later waves wait behind it. Example: the level starts at Time.time 10 with waves at
	/// 5 and 20; InitAssets makes the first 15, and once Time.time passes 15 the second becomes 35
	/// and an entry at 2 becomes 17.
	/// </summary>
	public virtual void CheckWavesToBegin(){
		for(var i = 0 ; i < waves.Count ; i++){
			if(waves[i].waveSpawnTime >= 0){
				if(waves[i].waveSpawnTime < Time.time){
					if(i + 1 < waves.Count){
						// The next wave's start time is relative to this one, so adding it turns
						// it into absolute game time.
						waves[i + 1].waveSpawnTime += waves[i].waveSpawnTime;
					}
					// The wave's own spawn entries, the last wave's too, are shifted the same way
					// so their times line up with Time.time.
					for(var x = 0 ; x < waves[i].unitSpawnList.Count ; x++){
						// Entries with an empty tag or a negative time are removed here instead of
						// being shifted.
						if(waves[i].unitSpawnList[x].unitTag != string.Empty && waves[i].unitSpawnList[x].time >= 0)
							waves[i].unitSpawnList[x].time += waves[i].waveSpawnTime;
						else
							waves[i].unitSpawnList.RemoveAt(x--);
					}
					// Marking the wave -1 lets CheckUnitQueue read it and stops this method from
					// picking it again; a wave left with no entries is removed instead.
					if(waves[i].unitSpawnList.Count > 0){
						waves[i].waveSpawnTime = -1;
						lastWaveSpawnTime = Time.time;
					}
					else
						waves.RemoveAt(i);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// For each begun wave, moves every entry whose absolute time has passed into the queue of its
	/// column (line); entries with an unknown tag are dropped without being queued, and entries
	/// still in the future wait for a later tick.
	/// </summary>
	public virtual void CheckUnitQueue(){
		for(var i = 0 ; i < waves.Count ; i++){
			if(waves[i].waveSpawnTime >= 0)continue;
			for(var x = 0 ; x < waves[i].unitSpawnList.Count ; x++){
				if(waves[i].unitSpawnList[x].time >= Time.time)
					continue;
				if(getPrefabIndex(UnitPrefabs, waves[i].unitSpawnList[x].unitTag) >= 0 || getPrefabIndex(SpecialUnitPrefabs, waves[i].unitSpawnList[x].unitTag) >= 0){
					unitQueues[waves[i].unitSpawnList[x].line].line.Add(new UnitSpawn(waves[i].unitSpawnList[x].unitTag, waves[i].unitSpawnList[x].waitTime, waves[i].unitSpawnList[x].neededBreadAmount, waves[i].unitSpawnList[x].speed));
					unitQueues[waves[i].unitSpawnList[x].line].line[unitQueues[waves[i].unitSpawnList[x].line].line.Count - 1].neededBreadAmount = waves[i].unitSpawnList[x].neededBreadAmount;
					waves[i].unitSpawnList.RemoveAt(x--);
				}
				else
					waves[i].unitSpawnList.RemoveAt(x--);
			}
		}
	}
	
	/// <summary>
	/// Places at most one unit per column per tick, always at row 0. A normal unit needs cell (0,
	/// i) free; a special unit also needs (0, i + 1) free and a column to its right, counted
	/// against the tile column count. A head that does not fit stays at the front of its queue.
	/// </summary>
	public virtual void Spawn(){
		for(var i = 0 ; i < unitQueues.Count ; i++){
			if(unitQueues[i].line.Count > 0){
				if(getPrefabIndex(UnitPrefabs, unitQueues[i].line[0].unitTag) >= 0 && units[0, i] == null)
					InitUnit(unitQueues[i].line[0].unitTag, i);
				else if(i + 1 < tedadSotoonhaTypeha && getPrefabIndex(SpecialUnitPrefabs, unitQueues[i].line[0].unitTag) >= 0 && units[0, i] == null && units[0, i + 1] == null)
					InitUnit(unitQueues[i].line[0].unitTag, i);
			}
		}
	}
	
	/// <summary>
	/// True only when the unit grid is empty, every queue is empty and no wave has begun; a begun
	/// wave with entries still waiting keeps the scene from counting as empty.
	/// </summary>
	public virtual bool CheckEmptyScene(){
		for(var x = 0 ; x < tedadSatrhaUnitha ; x++){
			for(var i = 0 ; i < tedadSotoonhaUnitha ; i++)
				if(units[x, i] != null){
					return false;
				}
		}
		for(var x = 0 ; x < unitQueues.Count ; x++){
			if(unitQueues[x].line.Count > 0){
				return false;
			}
		}
		if(waves.Count > 0){
			for(var x = 0 ; x < waves.Count ; x++){
				if(!(waves[x].waveSpawnTime >= 0)){
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Places the head of queue line at row 0 and then removes it from the queue. The head's
	/// neededBreadAmount, speed and waitTime override the prefab only when above zero, so zero
	/// keeps the prefab's values. Spawn has already checked that the needed cells are free.
	/// </summary>
	public virtual void InitUnit(string tag, int line){
		if(getPrefabIndex(UnitPrefabs, tag) >= 0){
			units[0, line] = Object.Instantiate(UnitPrefabs[getPrefabIndex(UnitPrefabs, tag)], GreedToWorldPositionUnits(new Vector2(0, line)), Quaternion.identity) as GameObject;
			units[0, line].GetComponent<unit>().main = this;
			units[0, line].GetComponent<unit>().SetNewGreed(new Vector2(0, line));
			if(unitQueues[line].line[0].neededBreadAmount > 0)
				units[0, line].GetComponent<unit>().SetNeededBreadAmount(unitQueues[line].line[0].neededBreadAmount);
			if(unitQueues[line].line[0].speed > 0)
				units[0, line].GetComponent<unit>().SetSpeed(unitQueues[line].line[0].speed);
			if(unitQueues[line].line[0].waitTime > 0)
				units[0, line].GetComponent<unit>().waitTime = unitQueues[line].line[0].waitTime;
		}
		else if(getPrefabIndex(SpecialUnitPrefabs, tag) >= 0){
			units[0, line] = Object.Instantiate(SpecialUnitPrefabs[getPrefabIndex(SpecialUnitPrefabs, tag)], GreedToWorldPositionSpecialUnits(new Vector2(0, line)), Quaternion.identity) as GameObject;
			// The special unit fills its column and the next one with the same object, centred
			// between them by GreedToWorldPositionSpecialUnits.
			units[0, line + 1] = units[0, line];
			units[0, line].GetComponent<SpecialUnit>().main = this;
			units[0, line].GetComponent<SpecialUnit>().SetNewGreed(new Vector2(0, line));
			if(unitQueues[line].line[0].neededBreadAmount > 0)
				units[0, line].GetComponent<SpecialUnit>().SetNeededBreadAmount(unitQueues[line].line[0].neededBreadAmount);
			if(unitQueues[line].line[0].speed > 0)
				units[0, line].GetComponent<SpecialUnit>().SetSpeed((int)unitQueues[line].line[0].speed);
			if(unitQueues[line].line[0].waitTime > 0)
				units[0, line].GetComponent<SpecialUnit>().waitTime = unitQueues[line].line[0].waitTime;
		}
		unitQueues[line].line.RemoveAt(0);
	}
	
	/// <summary>
	/// Makes the first pending wave due now; when CheckWavesToBegin begins it, the next wave's
	/// relative time is added to this earlier start, so every later wave comes sooner by the same
	/// amount.
	/// </summary>
	public virtual void FastWave(){
		if(waves.Count > 0){
			for(var i = 0 ; i < waves.Count ; i++){
				if(waves[i].waveSpawnTime >= 0){
					waves[i].waveSpawnTime = Time.time;
					lastWaveSpawnTime = Time.time;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the collider of the object named FastWaveButton on or off, looking it up each call;
	/// nothing happens if no object has that name.
	/// </summary>
	public virtual void SetSaleBtn(bool bEnable){
		GameObject actionBtn = GameObject.Find("FastWaveButton");
		if(actionBtn != null){
			if(bEnable)
				actionBtn.collider.enabled = true;
			else
				actionBtn.collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Runs every 0.25 s while a sale is active and counts duration down by 0.25 per call: a
	/// duration of 3 ends on the twelfth call, and 1.1 on the fifth (0.85, 0.6, 0.35, 0.1, -0.15).
	/// </summary>
	public virtual void UpdateSale(){
		sales[0].duration -= 0.25f;
		if(!(sales[0].duration > 0)){
			DeactivateSale();
			CancelInvoke("UpdateSale");
		}
	}
	
	/// <summary>
	/// The sale button: the next wave comes at once and pays the sale's and the wave's award;
	/// then, for the sale's duration, gold is scaled, the button is off and the game runs at
	/// SaleTimeScale.
	/// </summary>
	public virtual void Sale(){
		// A press while a sale is running does nothing. The award is added before UpdateSale is
		// scheduled, so goldScale does not apply to it.
		if(sales.Count > 0 && !IsInvoking("UpdateSale")){
			int award = sales[0].award;
			// Only the first pending wave adds its fast-spawn award, the wave FastWave is about to
			// call in.
			for(var i = 0 ; i < waves.Count ; i++){
				if(waves[i].waveSpawnTime >= 0){
					award += waves[i].waveFastSpawnAward;
					break;
				}
			}
			UpdateGold(award);
			SetFastWaveText("+" + award);
			FastWave();
			SetSaleBtn(false);
			Time.timeScale = SaleTimeScale;
			InvokeRepeating("UpdateSale", 0.25f, 0.25f);
		}
	}
	
	/// <summary>
	/// Ends the current sale: drops it from the list, sets the time scale back to 1 and leaves the
	/// button usable only if another sale is waiting.
	/// </summary>
	public virtual void DeactivateSale(){
		sales.RemoveAt(0);
		Time.timeScale = 1;
		SetSaleBtn(sales.Count > 0);
	}
	
	/// <summary>
	/// Keeps one award text on screen at a time: a pending clear is run at once before the new text
	/// is made, and the new text is cleared two seconds later.
	/// </summary>
	public virtual void SetFastWaveText(string str){
		if(IsInvoking("ClearFastWaveText")){
			CancelInvoke("ClearFastWaveText");
			ClearFastWaveText();
		}
		
		SetText(gameTextPrefab, fastTextPos.transform.position, 7f, str, fastWaveText);
		InvokeRepeating("ClearFastWaveText", 2, 0);
	}
	
	/// <summary>
	/// Destroys every text in fastWaveText and empties the list so the next SetFastWaveText starts
	/// fresh.
	/// </summary>
	public virtual void ClearFastWaveText(){
		for(var i = 0 ; i < fastWaveText.Count ; i++)
			Destroy(fastWaveText[i]);
		fastWaveText.Clear();
	}
	
	public virtual void Awake () {
		GameObject dontDestroy = GameObject.FindGameObjectWithTag("dontdestroy");
		// The level's data scene is loaded beside this one; each load adds another copy of its level object.
		if(dontDestroy != null)
			Application.LoadLevelAdditive(dontDestroy.GetComponent<NextLevel>().levelName);
	}
	
	/// <summary>
	/// Allocates both grids, their background arrays and the unit queues, which StartLevel and
	/// InitAssets index, so Start must have run before them. The PlayerPrefs defaults are written
	/// only when a key is absent, so saved counters carry over between sessions.
	/// </summary>
	public virtual void Start () {
        if(!PlayerPrefs.HasKey("endGame"))
            PlayerPrefs.SetInt("endGame", 0);
		
		if(!PlayerPrefs.HasKey("isRated"))
            PlayerPrefs.SetInt("isRated", 1);
		
		int i;
		typeGreedArray = new GameObject[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		unitGreedArray = new GameObject[tedadSatrhaUnitha,tedadSotoonhaUnitha];
		types = new GameObject[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		units = new GameObject[tedadSatrhaUnitha,tedadSotoonhaUnitha];
		InitUnitQueues();
		// Copies the first five bar and background positions, so endQueueBars and endQueueBarBGs
		// must each hold at least five objects.
		for(i = 0 ; i < endQueueBarUnitLocs.Length ; i++)
			endQueueBarUnitLocs[i] = endQueueBars[i].transform.position;
		for(i = 0 ; i < endQueueBarBGUnitLocs.Length ; i++)
			endQueueBarBGUnitLocs[i] = endQueueBarBGs[i].transform.position;
		
		// Starts Upsight with the configured token and secret and preloads the "start" placement
		// that UpsightCall later requests.
		Upsight.init(upsightAI, upsightAT, null);
		Upsight.requestAppOpen();
	
		Upsight.preloadContentRequest("start", null);
	}
	
	public virtual void Update () {
		// Escape: with the camera at the level position it goes back to level selection when the
		// TopKerkere object is down or the match is over, and otherwise calls the TopKerkereButton
		// action; from any other camera position it uses Backbtn. These objects must exist under
		// these names.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(levelCamera.transform.position == levelCameraPosition){
				if(GameObject.Find("TopKerkere").GetComponent<TopKerkere>().bIsDown || bMatchFinished)
					GameObject.Find("LevelSelection").GetComponent<Button>().BackToLevelSelection();
				else
					GameObject.Find("TopKerkereButton").GetComponent<Button>().TopKerkereButtonKerkereDown();
			}
			else
				GameObject.Find("Backbtn").GetComponent<Button>().BackToLevelSelection();
		}
		// A streak ends once breadTakingCounterBreak seconds pass with no bread taken; Applause
		// runs once and the start time goes back to -1 so the next CustomerTookBread opens a new
		// streak.
		if(breadTakeCounterStartTime != -1 && IsBreadCounterTimeOver()){
			Applause();
			breadTakeCounterStartTime = -1;
		}
		
	}
	
	/// <summary>
	/// Measured from the last bread taken, not from the start of the streak.
	/// </summary>
	public virtual bool IsBreadCounterTimeOver() {
		return Time.time - lastBreadTakeTime >= breadTakingCounterBreak;
	}
	
	/// <summary>
	/// Picks an applause clip by streak length, from the streak start to now, which includes the
	/// closing break: under 5 s nothing plays, each further 5 s band has its own list, and 50 s or
	/// more uses applauseLevelTen. Example: started at 100, last bread at 112, break 3; at 115 the
	/// length is 15, which falls in applauseLevelThree. An empty list plays nothing.
	/// </summary>
	public virtual void Applause(){
		AudioScript aScript = null;
		float intervale;
		print("applause");
		if(GameObject.FindGameObjectWithTag("Audio") != null && GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>() != null){
			aScript = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>();
			if(aScript != null){
				intervale = Time.time - breadTakeCounterStartTime;
				if(intervale >= 5){
					if(intervale < 10){
						if(applauseLevelOne.Count > 0)
							aScript.playoneshotaudio(applauseLevelOne[Random.Range(0,applauseLevelOne.Count)]);
					}
					else if(intervale < 15){
						if(applauseLevelTwo.Count > 0)
							aScript.playoneshotaudio(applauseLevelTwo[Random.Range(0,applauseLevelTwo.Count)]);
					}
					else if(intervale < 20){
						if(applauseLevelThree.Count > 0)
							aScript.playoneshotaudio(applauseLevelThree[Random.Range(0,applauseLevelThree.Count)]);
					}
					else if(intervale < 25){
						if(applauseLevelFour.Count > 0)
							aScript.playoneshotaudio(applauseLevelFour[Random.Range(0,applauseLevelFour.Count)]);
					}
					else if(intervale < 30){
						if(applauseLevelFive.Count > 0)
							aScript.playoneshotaudio(applauseLevelFive[Random.Range(0,applauseLevelFive.Count)]);
					}
					else if(intervale < 35){
						if(applauseLevelSix.Count > 0)
							aScript.playoneshotaudio(applauseLevelSix[Random.Range(0,applauseLevelSix.Count)]);
					}
					else if(intervale < 40){
						if(applauseLevelSeven.Count > 0)
							aScript.playoneshotaudio(applauseLevelSeven[Random.Range(0,applauseLevelSeven.Count)]);
					}
					else if(intervale < 45){
						if(applauseLevelEight.Count > 0)
							aScript.playoneshotaudio(applauseLevelEight[Random.Range(0,applauseLevelEight.Count)]);
					}
					else if(intervale < 50){
						if(applauseLevelNine.Count > 0)
							aScript.playoneshotaudio(applauseLevelNine[Random.Range(0,applauseLevelNine.Count)]);
					}
					else if(applauseLevelTen.Count > 0)
						aScript.playoneshotaudio(applauseLevelTen[Random.Range(0,applauseLevelTen.Count)]);
				}
			}
		}
	}
	
	/// <summary>
	/// Prepares the level: loads its data as tutorial or normal play, moves the camera, builds the
	/// grid backgrounds, fills every tile through MakeNoMatch and runs the first FindMatch after
	/// 0.5 s. On a fresh grid the fill goes row by row, left to right, so only tiles above and to
	/// the left exist when each tag is chosen.
	/// </summary>
	public virtual void StartLevel () {
		matchBeginTime = Time.time;
		Time.timeScale = 1.0f;
		// The level object is detected by the NextLevel tag, but the level name comes from the
		// object tagged dontdestroy, which must exist as well.
		if(GameObject.FindGameObjectWithTag("NextLevel") != null){
			if(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName == "IsfahanLevelOne"){
				LoadIsfahanOne();
			}else
				InitAssets();
		}
		
		levelCamera.transform.position = levelCameraPosition;
        
		InitUnitGreedArray();
		initTypeGreeds();
		
		for(var i = 0 ; i < tedadSatrhaTypeha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++){
				initType(MakeNoMatch(new Vector2(i, x)), new Vector2(i, x));
			}
		}
		InvokeRepeating("FindMatch",0.5f, 0);
		SetToolkitText(goldTextObject, "$" + gold);
	}
	
	/// <summary>
	/// Turns on disablere, as Pause does, and starts the tutorial prefab placed at a far-off
	/// position; without a prefab it falls back to the normal InitAssets setup.
	/// </summary>
	public virtual void LoadIsfahanOne(){
		if(isfahanOnePrefab != null){
			disablere.renderer.enabled = true;
		    disablere.collider.enabled = true;
			GameObject obj = Instantiate(isfahanOnePrefab, new Vector3(-10000,-10000,-100000), Quaternion.identity) as GameObject;
			obj.GetComponent<IsfahanTutorialOne>().Begin();
		}else
			InitAssets();
	}
	
	public virtual void InitAssets(){
		level nextLevel = GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>();
		// The level object lives on between plays, so its waves, their spawns and its sales are
		// copied and only the copies are used up.
		waves.Clear();
		for(var i = 0 ; i < nextLevel.unitSpawnList.Count ; i++){
			waves.Add(new Wave());
			waves[i].waveSpawnTime = nextLevel.unitSpawnList[i].waveSpawnTime;
			waves[i].waveFastSpawnAward = nextLevel.unitSpawnList[i].waveFastSpawnAward;
			for(var x = 0 ; x < nextLevel.unitSpawnList[i].unitSpawnList.Count ; x++){
				UnitSpawn spawn = nextLevel.unitSpawnList[i].unitSpawnList[x];
				waves[i].unitSpawnList.Add(new UnitSpawn(spawn.unitTag, spawn.waitTime, spawn.neededBreadAmount, spawn.speed));
				// time and line are copied after the constructor call, which passes neither.
				waves[i].unitSpawnList[x].time = spawn.time;
				waves[i].unitSpawnList[x].line = spawn.line;
			}
		}
		sales.Clear();
		for(var i = 0 ; i < nextLevel.sales.Count ; i++){
			sales.Add(new FastWaveModifier());
			sales[i].award = nextLevel.sales[i].award;
			sales[i].duration = nextLevel.sales[i].duration;
			sales[i].goldScale = nextLevel.sales[i].goldScale;
		}
		boss = nextLevel.boss;
		// The first wave's time counts from now; CheckWavesToBegin chains the others to it.
		if(waves.Count > 0)
			waves[0].waveSpawnTime += Time.time;
		lastWaveSpawnTime = Time.time;
		if(timeScroller != null)
			timeScroller.GetComponent<TimeScroller>().init(nextLevel.oneStarGold, nextLevel.twoStarGold, nextLevel.threeStarGold);
		// With a boss, the boss object receives this script and SpawnUnit and CheckMoves are not
		// scheduled here; without one, spawning runs every 0.5 s and unit movement every 0.25 s.
		if(boss != null){
			GameObject bossObj = Instantiate(boss, boss.transform.position, Quaternion.identity) as GameObject;
			bossObj.GetComponent<Boss1Script>().init(this);
		}else{
			InvokeRepeating("SpawnUnit", 0.5f, 0.5f);
			InvokeRepeating("CheckMoves", 0.25f, 0.25f);
		}
	}
	
	/// <summary>
	/// Creates one background object per tile cell and moves each 20 along z from the tiles, which
	/// sit at z 0, so the two layers never share a depth.
	/// </summary>
	public virtual void initTypeGreeds(){
		for(var i = 0 ; i < tedadSatrhaTypeha ; i++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x++){
				typeGreedArray[i, x] = Object.Instantiate(typeGreedPrefab, GreedToWorldPositionTypes(new Vector2(i, x)), Quaternion.identity) as GameObject;
				float z = typeGreedArray[i, x].transform.position.z + 20;
				Vector3 v = typeGreedArray[i, x].transform.position;
				v.z = z;
				typeGreedArray[i, x].transform.position = v;
			}
		}
	}
	
	/// <summary>
	/// While a sale is running, the added amount, gains and losses alike, is multiplied by the
	/// sale's goldScale over 100 and truncated to int. The total is then clamped to 0 through
	/// goldMax, so 99990 plus 50 gives 100000 and a loss larger than the balance gives 0.
	/// </summary>
	public virtual void UpdateGold(int addedGold){
		if(sales.Count > 0 && IsInvoking("UpdateSale"))
			addedGold = (int)(addedGold * (sales[0].goldScale / 100));
		
		gold = Mathf.Clamp(gold + addedGold, 0, goldMax);
		SetToolkitText(goldTextObject, "$" + gold);
		// The scroller is updated only while a level object exists.
		if(timeScroller != null && GameObject.FindGameObjectWithTag("NextLevel") != null)
			timeScroller.GetComponent<TimeScroller>().UpdateScroller(gold);
	}
	
	/// <summary>
	/// Creates the unit-grid cells and gives each this script and its own coordinates.
	/// </summary>
	public virtual void InitUnitGreedArray(){
		for(var i = 0 ; i < tedadSatrhaUnitha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaUnitha ; x ++){
				unitGreedArray[i, x] = Object.Instantiate(unitGreedPrefab, GreedToWorldPositionUnits(new Vector2(i,x)), Quaternion.identity) as GameObject;
				unitGreedArray[i, x].GetComponent<UnitGreed>().main = this;
				unitGreedArray[i, x].GetComponent<UnitGreed>().greed = new Vector2(i,x);
			}
		}
	}
	
	/// <summary>
	/// Advances every idle unit one row when the cell ahead is free; a unit whose next row index
	/// equals tedadSotoonhaUnitha gets ReachedEndOfQueue instead, and a blocked one has its
	/// animation stopped. Objects tagged ResourceOne are never moved.
	/// </summary>
	public virtual void CheckMoves () {
		for(var i = 0 ; i < tedadSatrhaUnitha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaUnitha ; x ++){
				if(units[i, x] != null){
					if(units[i, x].tag == "ResourceOne"){
						continue;
					}
					else if(units[i, x].GetComponent<SpecialUnit>() != null){
						// A special unit is met once per cell it fills; bIsMoving, set after its
						// move, makes the scan skip it at its second cell and again at its new row
						// later in the same pass.
						if(!units[i, x].GetComponent<SpecialUnit>().bIsMoving && !units[i, x].GetComponent<SpecialUnit>().bReachedEndOfQueue){
							if(units[i, x].GetComponent<SpecialUnit>().currentGreed.x + 1 == tedadSotoonhaUnitha)
								units[i, x].GetComponent<SpecialUnit>().ReachedEndOfQueue();
							else if(units[(int)(units[i, x].GetComponent<SpecialUnit>().currentGreed.x + 1), (int)units[i, x].GetComponent<SpecialUnit>().currentGreed.y] == null && units[(int)(units[i, x].GetComponent<SpecialUnit>().currentGreed.x + 1), (int)(units[i, x].GetComponent<SpecialUnit>().currentGreed.y + 1)] == null){
								units[i, x].GetComponent<SpecialUnit>().SetNewGreed(new Vector2(units[i, x].GetComponent<SpecialUnit>().currentGreed.x + 1, units[i, x].GetComponent<SpecialUnit>().currentGreed.y));
								units[(int)units[i, x].GetComponent<SpecialUnit>().currentGreed.x, (int)units[i, x].GetComponent<SpecialUnit>().currentGreed.y] = units[i, x];
								units[(int)units[i, x].GetComponent<SpecialUnit>().currentGreed.x, (int)(units[i, x].GetComponent<SpecialUnit>().currentGreed.y + 1)] = units[i, x];
								units[i, x].GetComponent<SpecialUnit>().bIsMoving = true;
							}
							else
								units[i, x].GetComponent<SpecialUnit>().StopAnim();
						}
					}
					else if(units[i, x].GetComponent<unit>() != null && !units[i, x].GetComponent<unit>().bIsMoving && !units[i, x].GetComponent<unit>().bReachedEndOfQueue){
						if(units[i, x].GetComponent<unit>().currentGreed.x + 1 == tedadSotoonhaUnitha)
							units[i, x].GetComponent<unit>().ReachedEndOfQueue();
						else if(units[(int)(units[i, x].GetComponent<unit>().currentGreed.x + 1), (int)units[i, x].GetComponent<unit>().currentGreed.y] == null){
							units[i, x].GetComponent<unit>().SetNewGreed(new Vector2(units[i, x].GetComponent<unit>().currentGreed.x + 1, units[i, x].GetComponent<unit>().currentGreed.y));
							units[(int)units[i, x].GetComponent<unit>().currentGreed.x, (int)units[i, x].GetComponent<unit>().currentGreed.y] = units[i, x];
							// Setting bIsMoving keeps the scan from moving this unit a second time
							// when it reaches the unit's new row in the same pass.
							units[i, x].GetComponent<unit>().bIsMoving = true;
						}
						else
							units[i, x].GetComponent<unit>().StopAnim();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Works on a copy of the tile tags. Each pass finds horizontal runs (line is the row, match
	/// the first and last column) and vertical runs (line is the column, match the first and last
	/// row) of three or more. A crossing pair is scored as one match, blanked, and the scan
	/// repeats; otherwise every run is marked with its length and the loop ends. Returns false only
	/// when there is no match and a move still exists.
	/// </summary>
	public virtual bool FindMatch () {
		bIsFindingMatch = true;
		int i;
		int x;
		var hoMatches = new List<MatchNumberClass>();
		var veMatches = new List<MatchNumberClass>();
		var allMatches = new List<int>();
		var num = 0;
		MatchNumberClass veMatch = null;
		MatchNumberClass hoMatch = null;
		int accumulator;
		
		var thereIsMatch = true;
		int[,] matches = new int[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		string[,] name = new string[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		string temName = null;
		
		for(i = 0 ; i < tedadSatrhaTypeha ; i++)
			for(x = 0 ; x < tedadSotoonhaTypeha ; x++)
				name[i, x] = types[i, x].tag;
		
		while(thereIsMatch){
			num = 0;
			hoMatches.Clear();
			veMatches.Clear();
			for(i = 0 ; i < tedadSatrhaTypeha ; i++){
				temName = name[i, 0];
				accumulator = 0;
				for(x = 0 ; x < tedadSotoonhaTypeha ; x++){
					// A change of tag or a blank cell closes the current run; a run of three or
					// more is recorded from x - accumulator to x - 1. Example: tags A A A B in
					// columns 0 to 3 record columns 0 to 2 when x reaches 3. A blank never starts
					// a run.
					if(name[i, x] != temName || temName == string.Empty){
						if(accumulator >= 3)
							hoMatches.Add(new MatchNumberClass(i, new Vector2(x - accumulator, x - 1), accumulator));
						accumulator = 0;
						temName = name[i, x];
						accumulator++;
					}
					else{
						accumulator++;
						// A run that reaches the last column is recorded here, since no later cell
						// will close it: A A A in columns 2 to 4 of a five-wide row gives 2 to 4.
						if(x + 1 >= tedadSotoonhaTypeha && accumulator >= 3)
							hoMatches.Add(new MatchNumberClass(i, new Vector2(x - accumulator + 1, x), accumulator));
					}
				}
			}
			// Same scan down each column; here line is the column and match holds row indices.
			for(i = 0 ; i < tedadSotoonhaTypeha ; i++){
				temName = name[0, i];
				accumulator = 0;
				for(x = 0 ; x < tedadSatrhaTypeha ; x++){
					if(name[x, i] != temName || temName == string.Empty){
						if(accumulator >= 3)
							veMatches.Add(new MatchNumberClass(i, new Vector2(x - accumulator, x - 1), accumulator));
						accumulator = 0;
						temName = name[x, i];
						accumulator++;
					}
					else{
						accumulator++;
						if(x + 1 >= tedadSatrhaTypeha && accumulator >= 3)
							veMatches.Add(new MatchNumberClass(i, new Vector2(x - accumulator + 1, x), accumulator));
					}
				}
			}
			if(veMatches.Count > 0 && hoMatches.Count > 0){
				for(i = 0 ; i < hoMatches.Count ; i++){
					for(x = 0 ; x < veMatches.Count ; x++){
						// The vertical run must span the horizontal run's row and lie in one of
						// its columns. Example: row 2, columns 1 to 3, crossed by column 2, rows 0
						// to 2, gives num 3 + 3 - 1 = 5, the shared cell counted once. When
						// several pairs cross, the last one found is used.
						if(!(veMatches[x].match.x > hoMatches[i].line) && !(veMatches[x].match.y < hoMatches[i].line) && !(veMatches[x].line < hoMatches[i].match.x) && !(veMatches[x].line > hoMatches[i].match.y)){
							hoMatch = hoMatches[i];
							veMatch = veMatches[x];
							num = veMatches[x].length + hoMatches[i].length - 1;
						}
					}
				}
				// Only the crossing pair is blanked and the loop runs again, so other runs and
				// further crossings are found on the next pass against the updated tags.
				if(num > 0){
					for(i = 0 ; i < hoMatch.length ; i++){
						name[hoMatch.line, (int)(hoMatch.match.x + i)] = string.Empty;
						matches[hoMatch.line, (int)(hoMatch.match.x + i)] = num;
					}
					for(i = 0 ; i < veMatch.length ; i++){
						name[(int)(veMatch.match.x + i), veMatch.line] = string.Empty;
						matches[(int)(veMatch.match.x + i), veMatch.line] = num;
					}
					allMatches.Add(num);
				}
				else{
					// No crossing in this pass: every run is marked with its own length, and the
					// loop ends.
					for(i = 0 ; i < veMatches.Count ; i++){
						for(x = 0 ; x < veMatches[i].length ; x++){
							name[(int)(veMatches[i].match.x + x), veMatches[i].line] = string.Empty;
							matches[(int)(veMatches[i].match.x + x), veMatches[i].line] = veMatches[i].length;
						}
					}
					for(i = 0 ; i < hoMatches.Count ; i++){
						for(x = 0 ; x < hoMatches[i].length ; x++){
							name[hoMatches[i].line, (int)(hoMatches[i].match.x + x)] = string.Empty;
							matches[hoMatches[i].line, (int)(hoMatches[i].match.x + x)] = hoMatches[i].length;
						}
					}
					thereIsMatch = false;
				}
			}
			else if(veMatches.Count > 0){
				for(i = 0 ; i < veMatches.Count ; i++){
					for(x = 0 ; x < veMatches[i].length ; x++){
						name[(int)(veMatches[i].match.x + x), veMatches[i].line] = string.Empty;
						matches[(int)(veMatches[i].match.x + x), veMatches[i].line] = veMatches[i].length;
					}
				}
				thereIsMatch = false;
			}
			else if(hoMatches.Count > 0){
				for(i = 0 ; i < hoMatches.Count ; i++){
					for(x = 0 ; x < hoMatches[i].length ; x++){
						name[hoMatches[i].line, (int)(hoMatches[i].match.x + x)] = string.Empty;
						matches[hoMatches[i].line, (int)(hoMatches[i].match.x + x)] = hoMatches[i].length;
					}
				}
				thereIsMatch = false;
			}
			else
				thereIsMatch = false;
		}
		
		// The run lists hold only the last pass; runs blanked earlier as part of a crossing are
		// counted once, through allMatches.
		for(i = 0 ; i < veMatches.Count ; i++)
			SetMatchNumberVariable(veMatches[i].length);
		for(i = 0 ; i < hoMatches.Count ; i++)
			SetMatchNumberVariable(hoMatches[i].length);
		for(i = 0 ; i < allMatches.Count ; i++)
			SetMatchNumberVariable(allMatches[i]);
		
		// A crossing of six skips the usual clear and turns every visible tile into bread through
		// Shuffle(true); a crossing of seven also raises gold to the next star threshold before
		// the normal clear.
		if(allMatches.IndexOf(6) >= 0){
			StartCoroutine(Shuffle(true));
		}
		else{
			if(allMatches.IndexOf(7) >= 0)
				SevenMatchAction();
			if(hoMatches.Count > 0 || veMatches.Count > 0 || allMatches.Count > 0)
				StartCoroutine(DestroyMatches(matches));
			else if(!WillThereBeMatch()){
				print("wont be match");
				StartCoroutine(Shuffle(false));
			}else{
				bIsFindingMatch = false;
				return false;
			}
		}
        return true;
	}
	
	/// <summary>
	/// Chooses a random tile tag that does not extend a pair into three: a tag is removed when the
	/// two cells above, the two below, the two to the left or the two to the right of greed all
	/// hold it. Null neighbours and cells off the grid are ignored, and Remove drops only one copy,
	/// so a tag shared by two prefabs keeps one chance.
	/// </summary>
	public virtual string MakeNoMatch(Vector2 greed){
		int x = (int)greed.x;
		int y = (int)greed.y;
		var probableTags = new List<string>();
		for(var i = 0 ; i < typePrefabs.Length ; i++)
			probableTags.Add(typePrefabs[i].tag);
		
		if(x - 1 >= 0 && x - 2 >= 0 && types[x - 1, y] != null && types[x - 2, y] != null && types[x-1,y].tag == types[x-2,y].tag)
			probableTags.Remove(types[x-1,y].tag);
		if(x + 1 < tedadSatrhaTypeha && x + 2 < tedadSatrhaTypeha && types[x + 1, y] != null && types[x + 2, y] != null && types[x+1,y].tag == types[x+2,y].tag)
			probableTags.Remove(types[x+1,y].tag);
		if(y - 1 >= 0 && y - 2 >= 0 && types[x, y - 1] != null && types[x, y - 2] != null && types[x,y-1].tag == types[x,y-2].tag)
			probableTags.Remove(types[x,y-1].tag);
		// With exactly four prefabs the right-hand check runs only while two or more candidates
		// remain, so at least one is left; with five or more, four removals cannot empty the list.
		if(typePrefabs.Length == 4){
			if(probableTags.Count > 1 && y + 1 < tedadSotoonhaTypeha && y + 2 < tedadSotoonhaTypeha && types[x, y + 1] != null && types[x, y + 2] != null && types[x,y+2].tag == types[x,y+1].tag)
				probableTags.Remove(types[x,y+1].tag);
		}
		else if(y + 1 < tedadSotoonhaTypeha && y + 2 < tedadSotoonhaTypeha && types[x, y + 1] != null && types[x, y + 2] != null && types[x,y+2].tag == types[x,y+1].tag)
			probableTags.Remove(types[x,y+1].tag);
			
		return probableTags[Random.Range(0,probableTags.Count)];
	}
	
	/// <summary>
	/// Counts a match by its size and flags a size of five for FiveMatchAction.
	/// </summary>
	public virtual void SetMatchNumberVariable(int number){
		switch(number){
			case 3:
				threeMatch++;
				break;
				case 4:
				fourMatch++;
				break;
				case 5:
				fiveMatch++;
				bFound5Match = true;
				break;
				case 6:
				sixMatch++;
				break;
				case 7:
				sevenMatch++;
				break;
				case 8:
				eightMatch++;
				break;
				default:
				nineMatch++;
				break;
		}
	}
	
	/// <summary>
	/// Shows disablere and stops scaled time; Update still runs at a time scale of 0, so the back
	/// key keeps working.
	/// </summary>
	public virtual void Pause(){
		disablere.renderer.enabled = true;
	    disablere.collider.enabled = true;
		Time.timeScale = 0;
	}
	
	public virtual void UnPause(){
		disablere.renderer.enabled = false;
	    disablere.collider.enabled = false;
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Gives each unit on the grid the amount from GetHalfRoundUpNeededBreadAmount of its own
	/// needed tag. The currentGreed test matches a special unit only at the first of its two cells,
	/// so it is served once.
	/// </summary>
	public virtual void SixMatchAction(){
		for(var i = 0 ; i < tedadSatrhaUnitha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++)
				if(units[i,x] != null){
					if(units[i,x].GetComponent<unit>() != null && units[i,x].GetComponent<unit>().currentGreed == new Vector2(i, x)){
						var halfAmount = units[i,x].GetComponent<unit>().GetHalfRoundUpNeededBreadAmount();
						units[i,x].GetComponent<unit>().BreadReceived(halfAmount, units[i,x].GetComponent<unit>().neededBreadTag);
					}
					else if(units[i,x].GetComponent<SpecialUnit>() != null && units[i,x].GetComponent<SpecialUnit>().currentGreed == new Vector2(i, x)){
						var halfAmount = units[i,x].GetComponent<SpecialUnit>().GetHalfRoundUpNeededBreadAmount();
						units[i,x].GetComponent<SpecialUnit>().BreadReceived(halfAmount, units[i,x].GetComponent<SpecialUnit>().neededBreadTag);
					}
				}
		}
	}
	
	/// <summary>
	/// Tops gold up to the lowest star threshold not yet reached; at or above threeStarGold nothing
	/// changes. Example: thresholds 100, 200 and 300 with gold 150 add 50. During a sale UpdateGold
	/// scales this top-up like any other gain.
	/// </summary>
	public virtual void SevenMatchAction(){
		if(GameObject.FindGameObjectWithTag("NextLevel") != null){
			if(gold < GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().oneStarGold)
				UpdateGold(GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().oneStarGold - gold);
			else if(gold < GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().twoStarGold)
				UpdateGold(GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().twoStarGold - gold);
			else if(gold < GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().threeStarGold)
				UpdateGold(GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().threeStarGold - gold);
		}
	}
	
	/// <summary>
	/// Linear search by tag; the first prefab with an equal tag wins and -1 means none, which
	/// callers use to tell normal units from special ones.
	/// </summary>
	public virtual int getPrefabIndex(GameObject[] ary, string tag){
		for(var i = 0 ; i < ary.Length ; i++){
			if(tag == ary[i].tag)
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Clears every visible tile one after another with a 0.02 s pause between, optionally spawning
	/// normal bread and a size-three particle at each, then refills through FillTypes, which
	/// carries the match chain on.
	/// </summary>
	public virtual IEnumerator Shuffle(bool bSpawnBread){
		for(var i = 0 ; i < tedadSatrhaTypeha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++){
				if(types[i, x].renderer.enabled){
					if(!bSpawnBread)
						types[i, x].GetComponent<TypeScript>().DestroyIt(0);
					else{
						SpawnBread(types[i, x].tag, SetBreadType(3), GreedToWorldPositionTypes(new Vector2(i,x)));
						SpawnMatchParticle(new Vector2(i,x), 3);
						types[i, x].GetComponent<TypeScript>().DestroyIt(0);
					}
					yield return new WaitForSeconds(0.02f);
				}
			}
		}
		StartCoroutine(FillTypes());
	}
	
	/// <summary>
	/// Clears each cell marked 3 or more, row by row, spawning bread of the kind SetBreadType gives
	/// for the mark and a particle for that size, with delayDestroyType between cells; FillTypes
	/// then refills the board.
	/// </summary>
	public virtual IEnumerator DestroyMatches(int[,] matches){
		for(var i = 0 ; i < tedadSatrhaTypeha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++){
				if(matches[i, x] > 2){
					types[i, x].GetComponent<TypeScript>().DestroyIt(matches[i, x]);
					SpawnBread(types[i, x].tag, SetBreadType(matches[i, x]), GreedToWorldPositionTypes(new Vector2(i,x)));
					SpawnMatchParticle(new Vector2(i,x), matches[i, x]);
					yield return new WaitForSeconds(delayDestroyType);
				}
			}
		}
		StartCoroutine(FillTypes());
	}
	
	/// <summary>
	/// Maps a match size to a bread kind: 4 and 5 have their own kinds, 3, 6 and 7 give Normal, and
	/// any other size, such as 8 or 9, gives NoBread, for which SpawnBread makes nothing.
	/// </summary>
	public virtual EBreadType SetBreadType(int i){
		switch(i){
			case 3:
			return EBreadType.Normal;
			case 4:
			return EBreadType.Iranian;
			case 5:
			return EBreadType.Sangak;
			case 6:
			return EBreadType.Normal;
			case 7:
			return EBreadType.Normal;
			default:
			return EBreadType.NoBread;
		}
	}
	
	/// <summary>
	/// Does nothing for NoBread; otherwise instantiates the bread at the tile's position with the
	/// cleared tile's tag and plays the spawn sound when an Audio object exists.
	/// </summary>
	public virtual void SpawnBread(string breadTag, EBreadType type, Vector3 pos){
		if(type != EBreadType.NoBread){
			GameObject breadObj = Object.Instantiate(breadPrefab, pos, Quaternion.identity) as GameObject;
			if(spawnBreadAudio != null && GameObject.FindGameObjectWithTag("Audio") != null)
				GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>().playoneshotaudio(spawnBreadAudio);
			breadObj.GetComponent<Bread>().init(breadTag, new Vector3( 0 , 1, 0), type);
		}
	}
	
	/// <summary>
	/// The particle sits 3 lower on z than the tile; size 3 uses the first entry of matchParticles,
	/// 4 the second and anything larger the third, so the list needs three. The matching sound
	/// plays even for sizes of 2 or less, which get no particle.
	/// </summary>
	public virtual void SpawnMatchParticle(Vector2 greed, int i){
		Vector3 p = GreedToWorldPositionTypes(greed);
		p.z = p.z - 3;
		if(matchingAudio != null && GameObject.FindGameObjectWithTag("Audio") != null)
			GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>().playoneshotaudio(matchingAudio);
		if(i > 2){
			switch(i)
			{
				case 3:
					Object.Instantiate(matchParticles[0], p ,Quaternion.identity);
					break;
				case 4:
					Object.Instantiate(matchParticles[1], p ,Quaternion.identity);
					break;
				default:
					Object.Instantiate(matchParticles[2], p ,Quaternion.identity);
					break;
			}
		}
	}
	
	/// <summary>
	/// Instantiates the tile the first time a cell is used and afterwards reinitialises the
	/// existing object with the new tag, so the grid keeps the same GameObjects.
	/// </summary>
	public virtual void initType(string typeTag, Vector2 greed){
		if(types[(int)greed.x, (int)greed.y] == null){
			types[(int)greed.x, (int)greed.y] = Object.Instantiate(typePrefabs[getPrefabIndex(typePrefabs, typeTag)] , GreedToWorldPositionTypes(greed) , Quaternion.identity) as GameObject;
			types[(int)greed.x, (int)greed.y].GetComponent<TypeScript>().main = this;
			types[(int)greed.x, (int)greed.y].GetComponent<TypeScript>().SetGreed(greed);
		}else
			types[(int)greed.x , (int)greed.y].GetComponent<TypeScript>().Init(typeTag, greed);
	}
	
	/// <summary>
	/// Refills the board column by column. Scanning a column from row 0, each visible tile below an
	/// empty cell moves into the lowest-numbered empty row, and the rows left empty at the end get
	/// new tiles. Example with rows 0 to 4 and rows 1 and 2 empty: row 3 moves to 1, row 4 to 2,
	/// and new tiles fill rows 3 and 4.
	/// </summary>
	public virtual IEnumerator FillTypes(){
		List<int> emptySpots = new List<int>();
		int emptySpotsAccumulator;
		for(var i = 0 ; i < tedadSotoonhaTypeha ; i ++){
			emptySpots.Clear();
			emptySpotsAccumulator = 0;
			for(var j = 0 ; j < tedadSatrhaTypeha ; j ++){
				if(!types[j, i].renderer.enabled){
					emptySpots.Add(j);
					emptySpots.Sort();
					emptySpotsAccumulator++;
				}
				else if(emptySpots.Count > 0){
					yield return new WaitForSeconds(delayMovingTypeToTop);
					types[j, i].GetComponent<TypeScript>().DestroyIt(0);
					types[emptySpots[0], i].GetComponent<TypeScript>().Init(types[j, i].tag, new Vector2(emptySpots[0], i));
					// The row the tile came from becomes empty; sorting keeps the lowest empty row
					// at the front.
					emptySpots[0] = j;
					emptySpots.Sort();
				}
			}
			// After the moves the empties are the last emptySpotsAccumulator rows of the column.
			// With fewer than four prefabs the tag is random and may form a match, which the next
			// FindMatch clears.
			for(var j = emptySpotsAccumulator ; j > 0 ; j --){
				if(typePrefabs.Length >= 4)
					initType(MakeNoMatch(new Vector2(tedadSatrhaTypeha - j, i)), new Vector2(tedadSatrhaTypeha - j, i));
				else
					initType(typePrefabs[Random.Range(0, typePrefabs.Length)].tag, new Vector2(tedadSatrhaTypeha - j, i));
				yield return new WaitForSeconds(delaySpawnType);
			}
		}
		// After the refill, a pending five-match clear comes first, then a special-bread clear,
		// and only otherwise a new FindMatch; each of the first two clears its flag and runs
		// DestroyMatches, which comes back here.
		yield return new WaitForSeconds(delayMatchCheck);
		if(bFound5Match)
			FiveMatchAction();
		else if(bTookSpecialBreads && specialBreadTag != string.Empty)
			SpecialBreadAction();
		else
			FindMatch();
	}
	
	/// <summary>
	/// Clears the first two rows of tiles as size-three matches, so each gives normal bread.
	/// </summary>
	public virtual void FiveMatchAction(){
		int[,] matches = new int[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		for(var i = 0 ; i < 2 ; i++)
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x++)
				matches[i, x] = 3;
		bFound5Match = false;
		StartCoroutine(DestroyMatches(matches));
		if(fiveMatchAudio != null && GameObject.FindGameObjectWithTag("Audio") != null)
			GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>().playoneshotaudio(fiveMatchAudio);
	}
	
	/// <summary>
	/// Marks every visible tile carrying specialBreadTag as a size-three match, and resets the flag
	/// and tag before the clear starts.
	/// </summary>
	public virtual void SpecialBreadAction(){
		int[,] matches = new int[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		print("specialBreadCounter");
		for(var i = 0 ; i < tedadSatrhaTypeha ; i++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x++){
				if(types[i, x] != null && types[i, x].renderer.enabled && types[i, x].tag == specialBreadTag)
					matches[i, x] = 3;
			}
		}
		bTookSpecialBreads = false;
		specialBreadTag = string.Empty;
		StartCoroutine(DestroyMatches(matches));
	}
	
	/// <summary>
	/// Looks for a tile one step from completing a line of three. For a pair in a row it checks the
	/// three other neighbours of the cell just past each end; for a split pair, x and x + 2, it
	/// checks above and below the gap; columns are checked the same way. Example: A at (2,0) and
	/// (2,1) with A at (1,2) returns true. The tests form an else-if chain, so each cell is tested
	/// only under the first shape it fits.
	/// </summary>
	public virtual bool WillThereBeMatch(){
		string[,] tags = new string[tedadSatrhaTypeha,tedadSotoonhaTypeha];
		
		for(var i = 0 ; i < tedadSatrhaTypeha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++)
				tags[i,x] = types[i,x].tag;
		}
		
		for(var i = 0 ; i < tedadSatrhaTypeha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++){
				if(x + 1 < tedadSotoonhaTypeha && tags[i, x] == tags[i, x + 1]){
					if(i - 1 >= 0 && x + 2 < tedadSotoonhaTypeha && tags[i, x] == tags[i - 1, x + 2])
						return true;
					if(x + 3 < tedadSotoonhaTypeha && tags[i, x] == tags[i, x + 3])
						return true;
					if(i + 1 < tedadSatrhaTypeha && x + 2 < tedadSotoonhaTypeha && tags[i, x] == tags[i + 1, x + 2])
						return true;
				}
				else if(x - 1 >= 0 && tags[i, x] == tags[i, x - 1]){
					if(i - 1 >= 0 && x - 2 >= 0 && tags[i, x] == tags[i - 1, x - 2])
						return true;
					if(x - 3 >= 0 && tags[i, x] == tags[i, x - 3])
						return true;
					if(i + 1 < tedadSatrhaTypeha && x - 2 >= 0 && tags[i, x] == tags[i + 1, x - 2])
						return true;
				}
				else if(i + 1 < tedadSatrhaTypeha && tags[i, x] == tags[i + 1, x]){
					if(x - 1 >= 0 && i + 2 < tedadSatrhaTypeha && tags[i, x] == tags[i + 2, x - 1])
						return true;
					if(i + 3 < tedadSatrhaTypeha && tags[i, x] == tags[i + 3, x])
						return true;
					if(x + 1 < tedadSotoonhaTypeha && i + 2 < tedadSatrhaTypeha && tags[i, x] == tags[i + 2, x + 1])
						return true;
				}
				else if(i - 1 > 0 && tags[i, x] == tags[i - 1, x]){
					if(x - 1 >= 0 && i - 2 >= 0 && tags[i, x] == tags[i - 2, x - 1])
						return true;
					if(i - 3 >= 0 && tags[i, x] == tags[i - 3, x])
						return true;
					if(x + 1 < tedadSotoonhaTypeha && i - 2 >= 0 && tags[i, x] == tags[i - 2, x + 1])
						return true;
				}
				else if(x + 2 < tedadSotoonhaTypeha && tags[i, x] == tags[i, x + 2]){
					if(i - 1 >= 0 && tags[i, x] == tags[i - 1, x + 1])
						return true;
					if(i + 1 < tedadSatrhaTypeha && tags[i, x] == tags[i + 1, x + 1])
						return true;
				}
				else if(i + 2 < tedadSatrhaTypeha && tags[i, x] == tags[i + 2, x]){
					if(x - 1 >= 0 && tags[i, x] == tags[i + 1, x - 1])
						return true;
					if(x + 1 < tedadSotoonhaTypeha && tags[i, x] == tags[i + 1, x + 1])
						return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Records each bread taken; the first one of a streak also sets its start time, which Update
	/// and Applause read.
	/// </summary>
	public virtual void CustomerTookBread(){ 
		lastBreadTakeTime = Time.time;
		if(breadTakeCounterStartTime == -1)
			breadTakeCounterStartTime = Time.time;
	}
	
	/// <summary>
	/// A higher row lowers y by rowOffsetUnit and a higher column raises x by columnOffsetUnit; z
	/// is minus the row. Example with the default fields: cell (2, 3) gives (320, 460, -2).
	/// </summary>
	public virtual Vector3 GreedToWorldPositionUnits(Vector2 greed){
		return new Vector3(unit1XPosition + (columnOffsetUnit * greed.y), unit1YPosition - (rowOffsetUnit * greed.x), -greed.x);
	}
	
	/// <summary>
	/// Centres a special unit between its column and the next: with the defaults, cell (0, 1) gives
	/// x = (200 + 260) / 2 = 230.
	/// </summary>
	public virtual Vector3 GreedToWorldPositionSpecialUnits(Vector2 greed){
		Vector3 position1 = GreedToWorldPositionUnits(greed);
		Vector3 position2 = GreedToWorldPositionUnits(new Vector2(greed.x, greed.y + 1));
		return new Vector3((position1.x + position2.x) / 2, position1.y, position1.z);
	}
	
	/// <summary>
	/// Same layout for tiles, all at z 0.
	/// </summary>
	public virtual Vector3 GreedToWorldPositionTypes(Vector2 greed){
		return new Vector3(Type1XPosition + (columnOffsetType * greed.y), Type1YPosition - (rowOffsetType * greed.x), 0);
	}
	
	/// <summary>
	/// Ends the match once, when no wave remains, the unit grid is empty and every queue is empty;
	/// otherwise it returns, printing the queued tags when only the queues hold it open. Gold below
	/// oneStarGold loses and anything else wins.
	/// </summary>
	public virtual void CheckForGameEnd(){
		int i;
		int x;
		if(bMatchFinished) return;
		if(waves.Count <= 0){
			for(i = 0 ; i < tedadSatrhaUnitha ; i ++){
				for(x = 0 ; x < tedadSotoonhaUnitha ; x ++)
					if(units[i, x] != null) return;
			}
		}else return;
		for(i = 0 ; i < unitQueues.Count ; i ++){
			if(unitQueues[i].line.Count > 0){
				for(i = 0 ; i < unitQueues.Count ; i ++){
					for(x = 0 ; x < unitQueues[i].line.Count ; x ++)
						print(unitQueues[i].line[x].unitTag);
				}
				return;
			}
		}
		bMatchFinished = true;
		ClearEverything();
		if(gold < GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().oneStarGold)
			StartCoroutine(LostTheMatch());
		else
			StartCoroutine(WonTheMatch());
	}
	
	/// <summary>
	/// Stops spawning and unit movement, destroys every unit and leaves the tiles in place with
	/// their colliders off.
	/// </summary>
	public virtual void ClearEverything(){
		CancelInvoke("CheckMoves");
		CancelInvoke("SpawnUnit");
		for(var i = 0 ; i < tedadSatrhaUnitha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaUnitha ; x ++){
				if(units[i, x] != null)
					Destroy(units[i, x]);
			}
		}
		for(var i = 0 ; i < tedadSatrhaTypeha ; i ++){
			for(var x = 0 ; x < tedadSotoonhaTypeha ; x ++)
				if(types[i, x] != null)
					types[i, x].collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Pays threeStarWinGold for each unit on the grid, destroying it, and for each entry still in
	/// a wave with a tag and a non-negative time, read from the matching prefab.
	/// </summary>
	public virtual void ThreeStarGoldUpdate(){
		int i;
		int x;
		for(i = 0 ; i < tedadSatrhaUnitha ; i ++){
			for(x = 0 ; x < tedadSotoonhaUnitha ; x ++){
				if(units[i, x] != null){
					if(units[i, x].GetComponent<unit>() != null){
						UpdateGold(units[i, x].GetComponent<unit>().threeStarWinGold);
						units[i, x].GetComponent<unit>().DestroyIt();
					}
					else if(units[i, x].GetComponent<SpecialUnit>() != null){
						UpdateGold(units[i, x].GetComponent<SpecialUnit>().threeStarWinGold);
						units[i, x].GetComponent<SpecialUnit>().DestroyIt();
					}
				}
			}
		}
		if(waves.Count > 0){
			for(i = 0 ; i < waves.Count ; i++){
				for(x = 0 ; x < waves[i].unitSpawnList.Count ; x++){
					if(waves[i].unitSpawnList[x].unitTag != string.Empty && waves[i].unitSpawnList[x].time >= 0){
						if(getPrefabIndex(UnitPrefabs, waves[i].unitSpawnList[x].unitTag) >= 0)
							UpdateGold(UnitPrefabs[getPrefabIndex(UnitPrefabs, waves[i].unitSpawnList[x].unitTag)].GetComponent<unit>().threeStarWinGold);
						else if(getPrefabIndex(SpecialUnitPrefabs, waves[i].unitSpawnList[x].unitTag) >= 0)
							UpdateGold(SpecialUnitPrefabs[getPrefabIndex(SpecialUnitPrefabs, waves[i].unitSpawnList[x].unitTag)].GetComponent<SpecialUnit>().threeStarWinGold);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Counts the finished match, may show the rate popup and, on every third finished match, runs
	/// UpsightCall or ChartBoostCall. It then saves progress under the level name: the key itself
	/// holds the best star count, never lowered, and levelName + "Score" holds the best gold,
	/// written only on three-star results. After a one-second wait the win menu is shown.
	/// </summary>
	public virtual IEnumerator WonTheMatch() {
		PlayerPrefs.SetInt("endGame", PlayerPrefs.GetInt("endGame") + 1);
		// isRated is set to 1 by Start when absent, so the popup shows while the key still holds
		// 1.
		if(PlayerPrefs.GetInt("isRated") == 1)
			ShowMenu();
        if(PlayerPrefs.GetInt("endGame") % 3 == 0)
        {
        	// Random.Range with int bounds excludes the upper one, so rand is 1 or 2 and one of
        	// the two calls runs.
        	rand = Random.Range(1,3);
        	if (rand == 1) 
				UpsightCall();
			else if (rand == 2)
				ChartBoostCall();
        }
     
		if(GameObject.Find("RightFlame"))
			GameObject.Find("RightFlame").GetComponent<tk2dSpriteAnimator>().Stop();
		if(GameObject.Find("LeftFlame"))
			GameObject.Find("LeftFlame").GetComponent<tk2dSpriteAnimator>().Stop();
		if(wonAudios.Count > 0 && GameObject.FindGameObjectWithTag("Audio") != null)
			GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>().playoneshotaudio(wonAudios[Random.Range(0,wonAudios.Count)]);
		if(gold >= GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().threeStarGold){
			if(PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName)){
				print("end level" + !PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score") + " " + PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score") + " " + PlayerPrefs.GetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score") + " " + gold);
				if(!PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score") || (PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score") && PlayerPrefs.GetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score") < gold))
					PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score", gold);
				if(PlayerPrefs.GetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName) < 3)
					PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName, 3);
			}else{
				PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName, 3);
				PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName + "Score", gold);
			}
		}
		else if(gold >= GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().twoStarGold){
			if(PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName)){
				if(PlayerPrefs.GetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName) < 2)
					PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName, 2);
			}else{
				PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName, 2);
			}
		}
		else{
			if(!PlayerPrefs.HasKey(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName)){
				PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName, 1);
			}
			else if(PlayerPrefs.GetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName) < 1)
				PlayerPrefs.SetInt(GameObject.FindGameObjectWithTag("dontdestroy").GetComponent<NextLevel>().levelName, 1);
		}
		// A non-empty nextCityName is saved as a key holding its own name, marking that city in
		// PlayerPrefs.
		if(GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().nextCityName != ""){
			print("nextCityName=" + GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().nextCityName);
			PlayerPrefs.SetString(GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().nextCityName, GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().nextCityName);
		}
		
		
		yield return new WaitForSeconds(1.0f);
		
        SetWinScore();
    }
    
    /// <summary>
    /// Shows disablere, moves the win menu into place and passes gold with a star count from the
    /// same thresholds WonTheMatch used.
    /// </summary>
    public virtual void SetWinScore () {
		disablere.renderer.enabled = true;
	    disablere.collider.enabled = true;
		winMenuLevel.transform.position = menusLoc;
		if(gold >= GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().threeStarGold)
			winMenuLevel.GetComponent<WinManagerScript>().BeginClass(gold, 3);
		else if(gold >= GameObject.FindGameObjectWithTag("NextLevel").GetComponent<level>().twoStarGold)
			winMenuLevel.GetComponent<WinManagerScript>().BeginClass(gold, 2);
		else
			winMenuLevel.GetComponent<WinManagerScript>().BeginClass(gold, 1);
	}
	
	public virtual IEnumerator LostTheMatch() {
		PlayerPrefs.SetInt("endGame", PlayerPrefs.GetInt("endGame") + 1);
        if(PlayerPrefs.GetInt("endGame") % 3 == 0)
        {
        	rand = Random.Range(1,3);
        	if (rand == 1) 
				UpsightCall();
			else if (rand == 2)
				ChartBoostCall();
        }
        
        if(GameObject.Find("RightFlame"))
			GameObject.Find("RightFlame").GetComponent<tk2dSpriteAnimator>().Stop();
		if(GameObject.Find("LeftFlame"))
			GameObject.Find("LeftFlame").GetComponent<tk2dSpriteAnimator>().Stop();
		
		if(lostAudios.Count > 0 && GameObject.FindGameObjectWithTag("Audio") != null)
			GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>().playoneshotaudio(lostAudios[Random.Range(0,lostAudios.Count)]);
		
		yield return new WaitForSeconds(1.0f);
		
		// Pause comes after the wait because WaitForSeconds uses scaled time and would not finish
		// at a time scale of 0.
		lostMenuLevel.transform.position = menusLoc;
		SetLoseScoreText();
		Pause();
	}
	
	/// <summary>
	/// Adds the score text at the child named LoseScoreLoc, and only while loseScoreList is empty,
	/// so repeated calls make one text.
	/// </summary>
	public virtual void SetLoseScoreText() {
		foreach(Transform i in lostMenuLevel.transform){
			if(i.name == "LoseScoreLoc" && loseScoreList.Count == 0){
				SetText(gameTextPrefab, i.position, 7f, gold + "", loseScoreList);
			}
		}
	}
	
	/// <summary>
	/// Instantiates a text object, sets its text and keeps it in list so the caller can destroy it
	/// later.
	/// </summary>
	public virtual void SetText(GameObject textPrefab, Vector3 position, float size, string text, List<GameObject> list){
		GameObject textObject = Object.Instantiate(textPrefab, position, Quaternion.identity) as GameObject;
		SetToolkitText(textObject, text);
		list.Add(textObject);
	}
	
	/// <summary>
	/// Commit makes the text mesh rebuild with the new string.
	/// </summary>
	public virtual void SetToolkitText(GameObject textObject, string newText){
		textObject.GetComponent<tk2dTextMesh>().text = newText;
		textObject.GetComponent<tk2dTextMesh>().Commit();
	}
	
	public virtual void UpsightCall()
	{
		// Requests the "start" placement that Start preloaded.
		Upsight.sendContentRequest("start", true, true, null);
   }
      
    public virtual void ChartBoostCall()
	{
		// Sends ShowInt to this GameObject's components; DontRequireReceiver keeps it from logging
		// an error when none handles it.
		this.SendMessage("ShowInt",SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void AppfloodCall()
	{
		// Initialises AppFlood with the configured key pair and shows an interstitial.
		AppFlood.Initialize(appfloodAK,appfloodSK,AppFlood.AD_ALL);
		AppFlood.ShowInterstitial();
	}
	
	public virtual void ShowMenu()
	{
		// Shows the rate popup that WonTheMatch opens while isRated is 1.
		rateusPopup.gameObject.SetActive(true);
	}
	
	public virtual void HideMenu()
	{
		rateusPopup.gameObject.SetActive(false);
	}
}
