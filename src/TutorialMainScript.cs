/*
 * Runs a scripted match-three tutorial in which cleared runs release bread toward customers held
 * in a separate grid. Start sizes the tile and customer grids, and StartLevel lays a fixed board
 * before the first message; after that SetStage moves the stage counter, and most stages show a
 * message, seat customers or open one swap through OpenSwap. A dropped tile reaches FindMatchAt,
 * which accepts only the opened pair, finds the runs and hands a per-cell size grid to
 * DestroyMatches; its clear leads to FillTypes and then afterFillTypes, which reloads the cells
 * the next lesson needs. The stage counter, types, units and lessonSwap are shared by all these
 * steps, and SetStage defers itself while any tile's renderer is disabled, so a stage never
 * advances in the middle of a clear and refill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class TutorialMainScript : MonoBehaviour
{
	/// <summary>
	/// Sizes the first dimension of units, read as greed.x (the row) by every loop over the
	/// customer grid.
	/// </summary>
	public int tedadSatrhaUnitha = 5;

	/// <summary>
	/// Sizes the second dimension of units, read as greed.y (the column).
	/// </summary>
	public int tedadSotoonhaUnitha = 5;

	/// <summary>
	/// Customers by cell, created by Start; a null cell has no customer, and DidAllDie reads the
	/// grid as empty only when every cell is null.
	/// </summary>
	public GameObject[,] units;

	/// <summary>
	/// InitUnit's index picks the prefab from here; the lesson uses indices 0 and 1.
	/// </summary>
	public GameObject[] UnitPrefabs = new GameObject[5];

	public GameObject[] SpecialUnitPrefabs = new GameObject[3];

	/// <summary>
	/// World position of customer cell (0,0); GreedToWorldPositionUnits adds columnOffsetUnit per
	/// column and subtracts rowOffsetUnit per row.
	/// </summary>
	public float unit1XPosition = 140;

	public float unit1YPosition = 500;

	public float columnOffsetUnit = 60;

	public float rowOffsetUnit = 20;

	internal Vector2 spawnInterval = new Vector2(1, 2);

	public GameObject[] typePrefabs;

	/// <summary>
	/// First dimension (rows) of types and typeGreedArray; StartLevel and afterFillTypes write
	/// cells up to index 4, so this and tedadSotoonhaTypeha must both be at least 5.
	/// </summary>
	public int tedadSatrhaTypeha = 5;

	public int tedadSotoonhaTypeha = 5;

	public float Type1XPosition;

	public float Type1YPosition;

	public float rowOffsetType;

	public float columnOffsetType;

	/// <summary>
	/// The tile board, [row, column]; cells are created once by initType and then reused, and a
	/// tile whose renderer is disabled counts as an empty cell in FillTypes and SetStage.
	/// </summary>
	internal GameObject[,] types;

	internal GameObject currentType;

	internal bool bIsFindingMatch;

	internal Vector2 selectedGreed = new Vector2(-1, -1);

	public GameObject unitGreedPrefab;

	internal float lastUnitGreedZ;

	internal GameObject[,] unitGreedArray;

	internal bool bIsDraggingResourceOne = true;

	public int resourceOneCost = 100;

	public GameObject resourceOnePrefab;

	internal bool bIsDraggingNewsaper = true;

	public int newspaperCost = 100;

	public int newspaperTimeAdd = 4;

	public GameObject newspaperPrefab;

	internal GameObject draggingResource;

	public Vector3 DownLeftWorldPosition;

	public Vector3 UpRightWorldPosition;

	public float matchBeginInternal;

	internal float lastUnitSpawnTime;

	internal GameObject[,] typeGreedArray;

	public GameObject typeGreedPrefab;

	internal string kerkereDownTag;

	internal bool bCanFindMatch = true;

	internal int successfulUnitKills;

	internal int unsuccessfulUnitKills;

	internal int outOfSceneBreads;

	internal int neededBreadReceived;

	/// <summary>
	/// Wait after each cleared cell in DestroyMatches.
	/// </summary>
	public float delayDestroyType;

	/// <summary>
	/// Wait before each tile move in FillTypes.
	/// </summary>
	public float delayMovingTypeToTop;

	public float delaySpawnType;

	/// <summary>
	/// Wait between the end of a refill and afterFillTypes.
	/// </summary>
	public float delayMatchCheck;

	public int killGoldEarn;

	/// <summary>
	/// Shown as "$" + gold by StartLevel and UpdateGold; WonTheMatch stores it as the level's
	/// score.
	/// </summary>
	public int gold = 500;

	public int minimumGold = 500;

	/// <summary>
	/// Ceiling of UpdateGold's clamp.
	/// </summary>
	internal int goldMax = 100000;

	public GameObject goldTextObject;

	/// <summary>
	/// Run counts kept by SetMatchNumberVariable; every size other than 3 to 8 lands in nineMatch.
	/// </summary>
	internal int threeMatch;

	internal int fourMatch;

	internal int fiveMatch;

	internal int sixMatch;

	internal int sevenMatch;

	internal int eightMatch;

	internal int nineMatch;

	/// <summary>
	/// Blocking overlay: its renderer shows the pause and win screens, and its collider catches
	/// input while they are up.
	/// </summary>
	public GameObject disablere;

	public List<GameObject> newspaperGreeds = new List<GameObject>();

	public GameObject levelCamera;

	public Vector3 levelCameraPosition;

	public List<Vector3> angryPicLic = new List<Vector3>();

	public GameObject timeText;

	public GameObject boss;

	public List<Wave> waves = new List<Wave>();

	internal float lastWaveSpawnTime;

	internal List<UnitQueue> unitQueues = new List<UnitQueue>();

	internal float matchBeginTime;

	public List<GameObject> matchParticles = new List<GameObject>();

	public GameObject winMenuLevel;

	public Vector3 menusLoc;

	internal List<GameObject> winScoreList = new List<GameObject>();

	internal List<GameObject> loseScoreList = new List<GameObject>();

	public GameObject orangeTextPrefab;

	public GameObject timeScroller;

	public GameObject breadPrefab;

	public GameObject message;

	/// <summary>
	/// Lesson counter, moved only by SetStage; Pause, UnPause, FindMatchAt and FillTypes (through
	/// afterFillTypes) branch on it.
	/// </summary>
	public int stage;

	public GameObject fastWaveObject;

	public string[] AnimNames;

	public GameObject animatedCoin;

	public GameObject pauseHint;

	/// <summary>
	/// Hint arrow placements; OpenSwap reads indices 0 to 3, so at least four entries are needed.
	/// </summary>
	public List<MatchHintInfo> matchHintInfos = new List<MatchHintInfo>();

	public GameObject matchHint;

	// The two cells of the swap the lesson opened, (-1,-1) while none is open.
	internal Vector2[] lessonSwap = new Vector2[]{new Vector2(-1, -1), new Vector2(-1, -1)};

	internal List<GameObject> fastWaveText = new List<GameObject>();

	public GameObject fastTextPos;

	public GameObject finishedNeededBreadPrefab;

	/// <summary>
	/// Raised by SetMatchNumberVariable(5) during FindMatchAt and cleared by FiveMatchAction once
	/// FillTypes has seen it.
	/// </summary>
	public bool bFound5Match;

	public GameObject gameTextPrefab;

	public GameObject[] endQueueBars;

	public GameObject[] endQueueBarBGs;

	public AudioClip spawnBreadAudio;

	public AudioClip matchingAudio;

	public AudioClip coinAudio;

	public AudioClip fiveMatchAudio;

	public List<AudioClip> lostAudios = new List<AudioClip>();

	public List<AudioClip> wonAudios = new List<AudioClip>();

    /// <summary>
    /// The overlay always shows. In stage 3 the pause stops there, so time keeps running and input
    /// is not blocked while the lesson waits for the shutter; in any other stage it also blocks
    /// input and freezes time.
    /// </summary>
    public virtual void Pause()
    {
        disablere.renderer.enabled = true;
        if (stage == 3)
            return;
        disablere.collider.enabled = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Undoes Pause and Anim4Finished and sets time scale 1, which also ends Start's double speed.
    /// In stage 4 it also hides the pause hint, rewinds the message animation and moves the message
    /// 4 units along +z, leaving the first swap open for play.
    /// </summary>
    public virtual void UnPause()
    {
        disablere.collider.enabled = false;
        disablere.renderer.enabled = false;
        Time.timeScale = 1;
        print("unpause");
        if (stage == 4)
        {
            pauseHint.renderer.enabled = false;
            ((tk2dSpriteAnimator)message.GetComponent(typeof(tk2dSpriteAnimator))).StopAndResetFrame();
            Vector3 messagePosition = message.transform.position;
            messagePosition.z = message.transform.position.z + 4;
            message.transform.position = messagePosition;
        }
    }

    /// <summary>
    /// Does nothing when no hint object is assigned; otherwise it shows the hint at the info's loc,
    /// with rot read as Euler angles.
    /// </summary>
    public virtual void SetMatchHint(MatchHintInfo matchHintInfo)
    {
        if (matchHint != null)
        {
            if (!matchHint.renderer.enabled)
                matchHint.renderer.enabled = true;
            matchHint.transform.position = matchHintInfo.loc;
            matchHint.transform.rotation = Quaternion.Euler(matchHintInfo.rot);
        }
    }

    /// <summary>
    /// Escape goes back to level selection when the top shutter is already down, and lowers the
    /// shutter otherwise.
    /// </summary>
    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (((TopKerkere)GameObject.Find("TopKerkere").GetComponent(typeof(TopKerkere))).bIsDown)
                ((Button)GameObject.Find("BackToMainMenu").GetComponent(typeof(Button))).BackToLevelSelection();
            else
                ((Button)GameObject.Find("TopKerkereButton").GetComponent(typeof(Button))).TopKerkereButtonKerkereDown();
        }
    }

    /// <summary>
    /// Target of the one-second delayed call set up by stage 10, so the next stage begins after
    /// that delay.
    /// </summary>
    public virtual void Stage10()
    {
        SetStage();
    }

    public virtual void Anim1Finished()
    {
    }

    /// <summary>
    /// Polled every 0.5 s after the five-match at stage 16; once every customer is gone it
    /// schedules SetStage 0.2 s later, which enters stage 17, and stops its own polling.
    /// </summary>
    public virtual void Stage17()
    {
        if (DidAllDie())
        {
            InvokeRepeating("SetStage", 0.2f, 0);
            CancelInvoke("Stage17");
        }
    }

    /// <summary>
    /// Creates a type-0 customer at greed and sends it toward dest; here the units entry stays
    /// under the start cell. Stage 2 starts one at (0,2) needing 3 bread and bound for (3,2).
    /// </summary>
    public virtual void SpawnUnit(Vector2 greed, int neededBread, Vector2 dest)
    {
        InitUnit(0, greed, neededBread, 0);
        ((TutorialUnit)units[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialUnit))).SetNewGreed(dest);
    }

    public virtual void Anim2Finished()
    {
    }

    public virtual void Anim3Finished()
    {
    }

    /// <summary>
    /// Freezes the game behind the overlay; SetStage calls it at stage 4, and UnPause releases it.
    /// </summary>
    public virtual void Anim4Finished()
    {
        disablere.collider.enabled = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Moves input from the message to the fast wave button; SetStage's stage 8 wait lasts while
    /// that button's collider is on, and FastWave turns it off.
    /// </summary>
    public virtual void Anim5Finished()
    {
        message.collider.enabled = false;
        fastWaveObject.collider.enabled = true;
    }

    /// <summary>
    /// Reached at stage 18; it ends the tutorial as a win.
    /// </summary>
    public virtual void Anim6Finished()
    {
        WonTheMatch();
    }

    /// <summary>
    /// Shows the message object and lets it take taps before its TutorialMessage moves to the next
    /// message.
    /// </summary>
    public virtual void PlayNextMessage()
    {
        print("playmessage " + stage);
        message.renderer.enabled = true;
        message.collider.enabled = true;
        ((TutorialMessage)message.GetComponent(typeof(TutorialMessage))).PlayNextMessage();
    }

    /// <summary>
    /// Lets tiles (1,3) and (1,4) take taps, with (1,3) allowed to move right and (1,4) left, and
    /// seats a type-0 customer needing 3 bread at (3,3).
    /// </summary>
    public virtual void StageTwo()
    {
        types[1, 3].collider.enabled = true;
        ((TutorialTypeScript)types[1, 3].GetComponent(typeof(TutorialTypeScript))).bAllowRight = true;
        types[1, 4].collider.enabled = true;
        ((TutorialTypeScript)types[1, 4].GetComponent(typeof(TutorialTypeScript))).bAllowLeft = true;
        InitUnit(0, new Vector2(3, 3), 3, 0);
    }

    /// <summary>
    /// Pays 300 gold, shows "+300" and seats three customers needing 2 bread each across row 1,
    /// columns 1 to 3. Turning the button's collider off ends SetStage's stage 8 wait and stops a
    /// second use.
    /// </summary>
    public virtual void FastWave()
    {
        int award = 300;
        SetFastWaveText("+" + award);
        InitUnit(1, new Vector2(1, 1), 2, 0);
        InitUnit(0, new Vector2(1, 2), 2, 0);
        InitUnit(1, new Vector2(1, 3), 2, 0);
        UpdateGold(award);
        fastWaveObject.collider.enabled = false;
    }

    /// <summary>
    /// A text still waiting to be cleared is removed at once and its pending call cancelled, so
    /// only one clear timer runs and the new text gets the full 2 s.
    /// </summary>
    public virtual void SetFastWaveText(string str)
    {
        if (IsInvoking("ClearFastWaveText"))
        {
            ClearFastWaveText();
            CancelInvoke("ClearFastWaveText");
        }
        SetText(orangeTextPrefab, fastTextPos.transform.position, 7, str, fastWaveText);
        InvokeRepeating("ClearFastWaveText", 2, 0);
    }

    /// <summary>
    /// Destroys each text object held in fastWaveText.
    /// </summary>
    public virtual void ClearFastWaveText()
    {
        for (int i = 0; i < fastWaveText.Count; i++) Destroy(fastWaveText[i]);
    }

    /// <summary>
    /// Instantiates UnitPrefabs[index] at the cell's world position, stores it in units, and gives
    /// its TutorialUnit this script, the cell, its bread need and waitTime. Example: cell (3,3)
    /// with the default layout lands at (320, 440, -3).
    /// </summary>
    public virtual void InitUnit(int index, Vector2 greed, int neededBreadAmount, float waitTime)
    {
        units[(int)greed.x, (int)greed.y] = (GameObject)Instantiate(UnitPrefabs[index], GreedToWorldPositionUnits(new Vector2(greed.x, greed.y)), Quaternion.identity);
        ((TutorialUnit)units[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialUnit))).main = this;
        ((TutorialUnit)units[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialUnit))).SetNewGreed(new Vector2(greed.x, greed.y));
        ((TutorialUnit)units[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialUnit))).SetNeededBreadAmount(neededBreadAmount);
        ((TutorialUnit)units[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialUnit))).waitTime = waitTime;
    }

    /// <summary>
    /// When a persistent object tagged dontdestroy is present, the scene named by its NextLevel
    /// levelName is loaded on top of this one.
    /// </summary>
    public virtual void Awake()
    {
        if (GameObject.FindGameObjectWithTag("dontdestroy") != null)
            Application.LoadLevelAdditive(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName);
    }

    /// <summary>
    /// The grids must exist before StartLevel fills them. Time scale 2 runs the opening at double
    /// speed until Pause or UnPause sets it again, so StartLevel's 1.5 s wait passes in 0.75 s of
    /// real time.
    /// </summary>
    public virtual void Start()
    {
        levelCamera.transform.position = levelCameraPosition;
        typeGreedArray = new GameObject[tedadSatrhaTypeha, tedadSotoonhaTypeha];
        types = new GameObject[tedadSatrhaTypeha, tedadSotoonhaTypeha];
        units = new GameObject[tedadSatrhaUnitha, tedadSotoonhaUnitha];
        Time.timeScale = 2;
        StartCoroutine_Auto(StartLevel());
    }

    public virtual IEnumerator StartLevel()
    {
        matchBeginTime = Time.time;
        print("startlevel");
        if (timeScroller != null)
            ((TimeScroller)timeScroller.GetComponent(typeof(TimeScroller))).init(80, 120, 420);
        // Background cells go down first; the fixed 5 by 5 board below draws on typePrefabs 0 to
        // 3, so at least four prefabs are needed.
        initTypeGreeds();
        // The layout is fixed so that the lesson's swaps make known runs: swapping (2,2) with
        // (2,3) later puts type 0 in column 2 from row 1 to row 3.
        initType(typePrefabs[0].tag, new Vector2(0, 0));
        initType(typePrefabs[1].tag, new Vector2(0, 1));
        initType(typePrefabs[2].tag, new Vector2(0, 2));
        initType(typePrefabs[3].tag, new Vector2(0, 3));
        initType(typePrefabs[3].tag, new Vector2(0, 4));
        initType(typePrefabs[2].tag, new Vector2(1, 0));
        initType(typePrefabs[2].tag, new Vector2(1, 1));
        initType(typePrefabs[0].tag, new Vector2(1, 2));
        initType(typePrefabs[2].tag, new Vector2(1, 3));
        initType(typePrefabs[2].tag, new Vector2(1, 4));
        initType(typePrefabs[3].tag, new Vector2(2, 0));
        initType(typePrefabs[1].tag, new Vector2(2, 1));
        initType(typePrefabs[1].tag, new Vector2(2, 2));
        initType(typePrefabs[0].tag, new Vector2(2, 3));
        initType(typePrefabs[0].tag, new Vector2(2, 4));
        initType(typePrefabs[0].tag, new Vector2(3, 0));
        initType(typePrefabs[2].tag, new Vector2(3, 1));
        initType(typePrefabs[0].tag, new Vector2(3, 2));
        initType(typePrefabs[3].tag, new Vector2(3, 3));
        initType(typePrefabs[2].tag, new Vector2(3, 4));
        initType(typePrefabs[1].tag, new Vector2(4, 0));
        initType(typePrefabs[3].tag, new Vector2(4, 1));
        initType(typePrefabs[3].tag, new Vector2(4, 2));
        initType(typePrefabs[2].tag, new Vector2(4, 3));
        initType(typePrefabs[0].tag, new Vector2(4, 4));
        SetToolkitText(goldTextObject, "$" + gold);
        yield return new WaitForSeconds(1.5f);
        message.collider.enabled = true;
        PlayNextMessage();
    }

    /// <summary>
    /// Places one background cell per board cell at the tile's position, moved 20 units along +z
    /// away from the tiles.
    /// </summary>
    public virtual void initTypeGreeds()
    {
        for (int i = 0; i < tedadSatrhaTypeha; i++)
        {
            for (int x = 0; x < tedadSotoonhaTypeha; x++)
            {
                typeGreedArray[i, x] = (GameObject)Instantiate(typeGreedPrefab, GreedToWorldPositionTypes(new Vector2(i, x)), Quaternion.identity);
                Vector3 position = typeGreedArray[i, x].transform.position;
                position.z = typeGreedArray[i, x].transform.position.z + 20;
                typeGreedArray[i, x].transform.position = position;
            }
        }
    }

    /// <summary>
    /// Clamps to 0..goldMax, so 99,900 plus 300 stores 100,000 and any total below zero stores 0;
    /// the text and the time scroller are then refreshed.
    /// </summary>
    public virtual void UpdateGold(int addedGold)
    {
        gold = Mathf.Clamp(gold + addedGold, 0, goldMax);
        SetToolkitText(goldTextObject, "$" + gold);
        if (timeScroller != null)
            ((TimeScroller)timeScroller.GetComponent(typeof(TimeScroller))).UpdateScroller(gold);
    }

    /// <summary>
    /// Counts one run of the given size; a size of 5 also raises bFound5Match. Any size other than
    /// 3 to 8 is counted as nineMatch.
    /// </summary>
    public virtual void SetMatchNumberVariable(int number)
    {
        if (number == 3)
            threeMatch++;
        else
        {
            if (number == 4)
                fourMatch++;
            else
            {
                if (number == 5)
                {
                    bFound5Match = true;
                    fiveMatch++;
                }
                else
                {
                    if (number == 6)
                        sixMatch++;
                    else
                    {
                        if (number == 7)
                            sevenMatch++;
                        else
                        {
                            if (number == 8)
                                eightMatch++;
                            else
                                nineMatch++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the index of the first entry whose tag equals tag, or -1 when none does; initType
    /// would then index the array at -1 and throw.
    /// </summary>
    public virtual int getPrefabIndex(GameObject[] ary, string tag)
    {
        for (int i = 0; i < ary.Length; i++)
            if (tag == ary[i].tag)
            {
            return i;
            }
        return -1;
    }
    
    /// <summary>
    /// The column (greed.y) sets x and the row (greed.x) sets y and z, so lower rows sit lower and
    /// at more negative z. With the defaults, cell (0,2) maps to (260, 500, 0).
    /// </summary>
    public virtual Vector3 GreedToWorldPositionUnits(Vector2 greed)
    {
        return new Vector3(unit1XPosition + (greed.y * columnOffsetUnit), unit1YPosition - (greed.x * rowOffsetUnit), -greed.x);
    }

    /// <summary>
    /// Clears every visible tile one by one, 0.02 s apart; with bSpawnBread each one also releases
    /// a Normal bread (size 3) and the size-3 particle. FillTypes then repacks the columns.
    /// </summary>
    public virtual IEnumerator Shuffle(bool bSpawnBread)
    {
        int i = 0;
        while (i < tedadSatrhaTypeha)
        {
            int j;
            for (j = 0; j < tedadSotoonhaTypeha; j++)
            {
                if (types[i, j].renderer.enabled)
                {
                    if (!bSpawnBread)
                        ((TutorialTypeScript)types[i, j].GetComponent(typeof(TutorialTypeScript))).DestroyIt(0);
                    else
                    {
                        SpawnBread(types[i, j].tag, SetBreadType(3), GreedToWorldPositionTypes(new Vector2(i, j)));
                        SpawnMatchParticle(new Vector2(i, j), 3);
                        ((TutorialTypeScript)types[i, j].GetComponent(typeof(TutorialTypeScript))).DestroyIt(0);
                    }
                    yield return new WaitForSeconds(0.02f);
                }
            }
            i++;
        }
        StartCoroutine_Auto(FillTypes());
    }

    /// <summary>
    /// matches holds each cell's run size, with 0 for cells outside any run. Each visible cell
    /// whose size is above 2 is cleared, releases bread for that size and its particle, and then
    /// waits delayDestroyType, so cells clear in row order before the refill starts.
    /// </summary>
    public virtual IEnumerator DestroyMatches(int[,] matches)
    {
        int i = 0;
        while (i < tedadSatrhaTypeha)
        {
            int j;
            for (j = 0; j < tedadSotoonhaTypeha; j++)
            {
                if (matches[i, j] > 2 && types[i, j].renderer.enabled)
                {
                    ((TutorialTypeScript)types[i, j].GetComponent(typeof(TutorialTypeScript))).DestroyIt(matches[i, j]);
                    SpawnBread(types[i, j].tag, SetBreadType(matches[i, j]), GreedToWorldPositionTypes(new Vector2(i, j)));
                    SpawnMatchParticle(new Vector2(i, j), matches[i, j]);
                    yield return new WaitForSeconds(delayDestroyType);
                }
            }
            i++;
        }
        StartCoroutine_Auto(FillTypes());
    }

    /// <summary>
    /// Repacks each column toward row 0: every visible tile below an empty cell moves to the
    /// smallest empty row, and its old row joins the empty ones. Example: a column with rows 1 to 3
    /// empty sends row 4 to row 1 and leaves rows 2 to 4 empty. No new tiles are made here;
    /// afterFillTypes fills the cells each stage needs.
    /// </summary>
    public virtual IEnumerator FillTypes()
    {
        int i = 0;
        List<int> emptySpots = new List<int>();
        int emptySpotsAccumulator= 0;
        while (i < tedadSotoonhaTypeha)
        {
            emptySpots.Clear();
            emptySpotsAccumulator = 0;
            int j;
            for (j = 0; j < tedadSatrhaTypeha; j++)
            {
                if (!types[j, i].renderer.enabled)
                {
                    emptySpots.Add(j);
                    emptySpots.Sort();
                    emptySpotsAccumulator++;
                    continue;
                }
                if (emptySpots.Count > 0)
                {
                    yield return new WaitForSeconds(delayMovingTypeToTop);
                    ((TutorialTypeScript)types[j, i].GetComponent(typeof(TutorialTypeScript))).DestroyIt(0);
                    ((TutorialTypeScript)types[emptySpots[0], i].GetComponent(typeof(TutorialTypeScript))).Init(types[j, i].tag, new Vector2(emptySpots[0], i));
                    // The vacated row becomes empty, and sorting keeps the smallest empty row
                    // first.
                    emptySpots[0] = j;
                    emptySpots.Sort();
                }
            }
            i++;
        }
        // A five-match leads to a second clearing pass, and afterFillTypes waits for that pass's
        // refill.
        if (bFound5Match)
        {
            FiveMatchAction();
            yield break;
        }
        yield return new WaitForSeconds(delayMatchCheck);
        afterFillTypes(stage);
    }

    /// <summary>
    /// Marks every cell of rows 0 and 1 as a run of 3, so each one releases a Normal bread; with
    /// five columns that is ten breads. The flag drops before DestroyMatches runs, so the next
    /// refill reaches afterFillTypes.
    /// </summary>
    public virtual void FiveMatchAction()
    {
        int[,] matches = new int[tedadSatrhaTypeha, tedadSotoonhaTypeha];
        int x = 0;
        for (; x < 2; x++)
        {
            int y;
            for (y = 0; y < tedadSotoonhaTypeha; y++)
                matches[x, y] = 3;
        }
        bFound5Match = false;
        StartCoroutine_Auto(DestroyMatches(matches));
    }

    /// <summary>
    /// Receives the stage at the end of the refill, closes the swap just used and reloads fixed
    /// cells for the next swap; any other stage adds nothing.
    /// </summary>
    public virtual void afterFillTypes(int newstage)
    {
        // The vertical type-0 run in column 2 left rows 2 to 4 empty, and these get types 0, 1 and
        // 3.
        if (newstage == 4)
        {
            matchHint.renderer.enabled = false;
            initType(typePrefabs[0].tag, new Vector2(2, 2));
            initType(typePrefabs[1].tag, new Vector2(3, 2));
            initType(typePrefabs[3].tag, new Vector2(4, 2));
            ((TutorialTypeScript)types[2, 2].GetComponent(typeof(TutorialTypeScript))).bAllowRight = false;
            types[2, 3].collider.enabled = false;
            ((TutorialTypeScript)types[2, 3].GetComponent(typeof(TutorialTypeScript))).bAllowLeft = false;
            GameObject.Find("Alpha").renderer.enabled = false;
        }
        else
        {
            // The run in row 2 over columns 1 to 3 left row 4 empty in those columns.
            if (newstage == 6)
            {
                matchHint.renderer.enabled = false;
                initType(typePrefabs[1].tag, new Vector2(4, 1));
                initType(typePrefabs[3].tag, new Vector2(4, 2));
                initType(typePrefabs[0].tag, new Vector2(4, 3));
                GameObject.Find("Alpha").renderer.enabled = false;
            }
            else
            {
                // Closes the four-match swap, then reloads column 2 from row 1 down.
                if (newstage == 13)
                {
                    types[2, 2].collider.enabled = false;
                    ((TutorialTypeScript)types[2, 2].GetComponent(typeof(TutorialTypeScript))).bAllowRight = false;
                    types[2, 3].collider.enabled = false;
                    ((TutorialTypeScript)types[2, 3].GetComponent(typeof(TutorialTypeScript))).bAllowLeft = false;
                    matchHint.renderer.enabled = false;
                    initType(typePrefabs[0].tag, new Vector2(1, 2));
                    initType(typePrefabs[3].tag, new Vector2(2, 2));
                    initType(typePrefabs[1].tag, new Vector2(3, 2));
                    initType(typePrefabs[3].tag, new Vector2(4, 2));
                    GameObject.Find("Alpha").renderer.enabled = false;
                }
                else
                {
                    // Closes the five-match's vertical swap at (0,2) and (1,2), then reloads rows
                    // 2 to 4 in full.
                    if (newstage == 16)
                    {
                        matchHint.renderer.enabled = false;
                        types[0, 2].collider.enabled = false;
                        ((TutorialTypeScript)types[0, 2].GetComponent(typeof(TutorialTypeScript))).bAllowDown = false;
                        types[1, 2].collider.enabled = false;
                        ((TutorialTypeScript)types[1, 2].GetComponent(typeof(TutorialTypeScript))).bAllowUp = false;
                        initType(typePrefabs[0].tag, new Vector2(2, 0));
                        initType(typePrefabs[2].tag, new Vector2(2, 1));
                        initType(typePrefabs[3].tag, new Vector2(2, 2));
                        initType(typePrefabs[1].tag, new Vector2(2, 3));
                        initType(typePrefabs[2].tag, new Vector2(2, 4));
                        initType(typePrefabs[2].tag, new Vector2(3, 0));
                        initType(typePrefabs[3].tag, new Vector2(3, 1));
                        initType(typePrefabs[1].tag, new Vector2(3, 2));
                        initType(typePrefabs[0].tag, new Vector2(3, 3));
                        initType(typePrefabs[1].tag, new Vector2(3, 4));
                        initType(typePrefabs[1].tag, new Vector2(4, 0));
                        initType(typePrefabs[2].tag, new Vector2(4, 1));
                        initType(typePrefabs[0].tag, new Vector2(4, 2));
                        initType(typePrefabs[1].tag, new Vector2(4, 3));
                        initType(typePrefabs[2].tag, new Vector2(4, 4));
                        GameObject.Find("Alpha").renderer.enabled = false;
                    }
                }
            }
        }
    }

    public virtual EBreadType SetBreadType(int i)
    {
        // Match size to bread type: 3 and 6 give Normal, 4 Iranian and 5 Sangak. Any other size
        // gives NoBread.
        return (i != 3) ? ((i != 4) ? ((i != 5) ? ((i != 6) ? EBreadType.NoBread : EBreadType.Normal) : EBreadType.Sangak) : EBreadType.Iranian) : EBreadType.Normal;
    }

    /// <summary>
    /// Sizes that give NoBread spawn nothing. Otherwise a bread appears at pos, set up with the
    /// tile's tag and the direction (0,1,0), and the spawn sound plays if one is assigned.
    /// </summary>
    public virtual void SpawnBread(string breadTag, EBreadType type, Vector3 pos)
    {
        if (type != EBreadType.NoBread)
        {
            GameObject breadObj = (GameObject)Instantiate(breadPrefab, pos, Quaternion.identity);
            ((TutorialBread)breadObj.GetComponent(typeof(TutorialBread))).init(breadTag, new Vector3(0, 1, 0), type);
            if (spawnBreadAudio != null)
                audio.PlayOneShot(spawnBreadAudio);
        }
    }

    /// <summary>
    /// The match sound plays for any size, but a particle appears only above 2: matchParticles 0
    /// for 3, 1 for 4 and 2 for 5 or more, placed 3 units along -z from the cell.
    /// </summary>
    public virtual void SpawnMatchParticle(Vector2 greed, int i)
    {
        Vector3 p = GreedToWorldPositionTypes(greed);
        if (matchingAudio != null)
            audio.PlayOneShot(matchingAudio);
        p.z = p.z - 3;
        if (i > 2)
        {
            if (i == 3)
                Instantiate(matchParticles[0], p, Quaternion.identity);
            else
            {
                if (i == 4)
                    Instantiate(matchParticles[1], p, Quaternion.identity);
                else
                    Instantiate(matchParticles[2], p, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// An empty cell gets a new tile from the prefab whose tag matches; an occupied cell is set up
    /// again in place with the new tag, which is how refills reuse cleared tiles.
    /// </summary>
    public virtual void initType(string typeTag, Vector2 greed)
    {
        if (types[(int)greed.x, (int)greed.y] == null)
        {
            types[(int)greed.x, (int)greed.y] = (GameObject)Instantiate(typePrefabs[getPrefabIndex(typePrefabs, typeTag)], GreedToWorldPositionTypes(greed), Quaternion.identity);
            ((TutorialTypeScript)types[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialTypeScript))).main = this;
            ((TutorialTypeScript)types[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialTypeScript))).SetGreed(greed);
        }
        else
            ((TutorialTypeScript)types[(int)greed.x, (int)greed.y].GetComponent(typeof(TutorialTypeScript))).Init(typeTag, greed);
    }

    /// <summary>
    /// Reports whether a single swap could still complete a run. Tags are copied first; then, for
    /// each cell, a same-tag pair (touching or one apart) is looked for, along with a third tile of
    /// that tag one move away. Example: A A at (i,x) and (i,x+1) with an A at (i-1,x+2) returns
    /// true, since moving that tile down makes three.
    /// </summary>
    public virtual bool WillThereBeMatch()
    {
        string[,] tags = new string[tedadSatrhaTypeha, tedadSotoonhaTypeha];
        for (int i = 0; i < tedadSatrhaTypeha; i++)
        {
            for (int x = 0; x < tedadSotoonhaTypeha; x++)
                tags[i, x] = types[i, x].tag;
        }
        for (int i = 0; i < tedadSatrhaTypeha; i++)
        {
            for (int x = 0; x < tedadSotoonhaTypeha; x++)
            {
                // Horizontal pair to the right: the third tile can sit diagonally past its end or
                // two cells beyond it in the row.
                if (x + 1 < tedadSotoonhaTypeha && tags[i, x] == tags[i, x + 1])
                {
                    if (i - 1 >= 0 && x + 2 < tedadSotoonhaTypeha && tags[i, x] == tags[i - 1, x + 2])
                    {
                        return true;
                    }
                    if (x + 3 < tedadSotoonhaTypeha && tags[i, x] == tags[i, x + 3])
                    {
                        return true;
                    }
                    if (i + 1 < tedadSatrhaTypeha && x + 2 < tedadSotoonhaTypeha && tags[i, x] == tags[i + 1, x + 2])
                    {
                        return true;
                    }
                }
                else
                {
                    // The same check mirrored for a pair reaching back to the left.
                    if (x - 1 >= 0 && tags[i, x] == tags[i, x - 1])
                    {
                        if (i - 1 >= 0 && x - 2 >= 0 && tags[i, x] == tags[i - 1, x - 2])
                        {
                            return true;
                        }
                        if (x - 3 >= 0 && tags[i, x] == tags[i, x - 3])
                        {
                            return true;
                        }
                        if (i + 1 < tedadSatrhaTypeha && x - 2 >= 0 && tags[i, x] == tags[i + 1, x - 2])
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Vertical pair downward: the third tile can sit diagonally below it or
                        // two cells further down.
                        if (i + 1 < tedadSatrhaTypeha && tags[i, x] == tags[i + 1, x])
                        {
                            if (x - 1 >= 0 && i + 2 < tedadSatrhaTypeha && tags[i, x] == tags[i + 2, x - 1])
                            {
                                return true;
                            }
                            if (i + 3 < tedadSatrhaTypeha && tags[i, x] == tags[i + 3, x])
                            {
                                return true;
                            }
                            if (x + 1 < tedadSotoonhaTypeha && i + 2 < tedadSatrhaTypeha && tags[i, x] == tags[i + 2, x + 1])
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Vertical pair upward, the same check mirrored.
                            if (i - 1 > 0 && tags[i, x] == tags[i - 1, x])
                            {
                                if (x - 1 >= 0 && i - 2 >= 0 && tags[i, x] == tags[i - 2, x - 1])
                                {
                                    return true;
                                }
                                if (i - 3 >= 0 && tags[i, x] == tags[i - 3, x])
                                {
                                    return true;
                                }
                                if (x + 1 < tedadSotoonhaTypeha && i - 2 >= 0 && tags[i, x] == tags[i - 2, x + 1])
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                // A pair with one gap in the row: the middle tile can come from
                                // above or below.
                                if (x + 2 < tedadSotoonhaTypeha && tags[i, x] == tags[i, x + 2])
                                {
                                    if (i - 1 >= 0 && tags[i, x] == tags[i - 1, x + 1])
                                    {
                                        return true;
                                    }
                                    if (i + 1 < tedadSatrhaTypeha && tags[i, x] == tags[i + 1, x + 1])
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    // A pair with one gap in the column: the middle tile can come
                                    // from the left or right.
                                    if (i + 2 < tedadSatrhaTypeha && tags[i, x] == tags[i + 2, x])
                                    {
                                        if (x - 1 >= 0 && tags[i, x] == tags[i + 1, x - 1])
                                        {
                                            return true;
                                        }
                                        if (x + 1 < tedadSotoonhaTypeha && tags[i, x] == tags[i + 1, x + 1])
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Linear search that returns true on the first equal element and false for an empty list.
    /// </summary>
    public virtual bool FindIntInList(List<int> list, int x)
    {
        for (int i = 0; i < list.Count; i++)
            if (list[i] == x)
            {
            return true;
            }
        return false;
    }
    
    /// <summary>
    /// Same layout as the customer grid, but with its own origin and offsets and with z fixed at 0.
    /// </summary>
    public virtual Vector3 GreedToWorldPositionTypes(Vector2 greed)
    {
        return new Vector3(Type1XPosition + (greed.y * columnOffsetType), Type1YPosition - (greed.x * rowOffsetType), 0);
    }

    /// <summary>
    /// Scales the mouse's screen position by the world span between the two corners, measured from
    /// 0, with z fixed at -400. With an 800-wide span on a 1600-pixel screen, mouse x 400 gives
    /// 200.
    /// </summary>
    public virtual Vector3 GetMouseWorldLocation()
    {
        return new Vector3((UpRightWorldPosition.x - DownLeftWorldPosition.x) * Input.mousePosition.x / Screen.width, (UpRightWorldPosition.y - DownLeftWorldPosition.y) * Input.mousePosition.y / Screen.height, -400);
    }

    /// <summary>
    /// True only when no cell of units holds a customer; Unity's null comparison also treats
    /// destroyed customers as gone.
    /// </summary>
    public virtual bool DidAllDie()
    {
        for (int i = 0; i < tedadSatrhaUnitha; i++)
        {
            for (int x = 0; x < tedadSotoonhaUnitha; x++)
                if (units[i, x] != null)
            {
            return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Polled every 2.5 s after the four-match at stage 13; once every customer is gone it
    /// schedules SetStage 2 s later, and stage 14 cancels the polling.
    /// </summary>
    public virtual void Stage13()
    {
        if (DidAllDie())
            InvokeRepeating("SetStage", 2, 0);
    }

    public virtual void CheckForGameEnd()
    {
        for (int i = 0; i < tedadSatrhaUnitha; i++)
        {
            for (int x = 0; x < tedadSotoonhaUnitha; x++)
                if (units[i, x] != null)
                    return;
        }
    }

    /// <summary>
    /// Destroys every customer still held in units.
    /// </summary>
    public virtual void ClearEverything()
    {
        for (int i = 0; i < tedadSatrhaUnitha; i++)
        {
            for (int x = 0; x < tedadSotoonhaUnitha; x++)
                if (units[i, x] != null)
                    Destroy(units[i, x]);
        }
    }

    public virtual void EndLevel()
    {
        if (GameObject.FindGameObjectWithTag("IO") != null)
        {
        }
    }

    /// <summary>
    /// Moves the object tagged EndGameMenu, if there is one, to z -200 and keeps its x and y.
    /// </summary>
    public virtual void InitEndGameMenu()
    {
        if (GameObject.FindGameObjectWithTag("EndGameMenu") != null)
        {
            Vector3 menuPosition = GameObject.FindGameObjectWithTag("EndGameMenu").gameObject.transform.position;
            menuPosition.z = -200;
            GameObject.FindGameObjectWithTag("EndGameMenu").gameObject.transform.position = menuPosition;
        }
    }

    /// <summary>
    /// When a persistent dontdestroy object is present, stores 3 under the level's name and the
    /// gold under the name plus "Score" in PlayerPrefs; the win menu shows either way.
    /// </summary>
    public virtual void WonTheMatch()
    {
        if (GameObject.FindGameObjectWithTag("dontdestroy") != null)
        {
            PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 3);
            PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score", gold);
            print("loadedlevel" + ((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName);
        }
        SetWinScore();
    }

    /// <summary>
    /// Blocks input behind the overlay and moves the win menu to menusLoc, passing it the gold and
    /// 3.
    /// </summary>
    public virtual void SetWinScore()
    {
        disablere.renderer.enabled = true;
        disablere.collider.enabled = true;
        winMenuLevel.transform.position = menusLoc;
        ((WinManagerScript)winMenuLevel.GetComponent(typeof(WinManagerScript))).BeginClass(gold, 3);
    }

    public virtual void LostTheMatch()
    {
    }

    public virtual void SetLoseScoreText()
    {
    }

    /// <summary>
    /// Commit applies the changed text to the tk2d mesh.
    /// </summary>
    public virtual void SetToolkitText(GameObject textObject, string newText)
    {
        ((tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh))).text = newText;
        ((tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh))).Commit();
    }

    /// <summary>
    /// Advances the lesson one stage and runs that stage's step. A call waits, and is repeated every
    /// 0.1 s, while a match's refill is pending (so afterFillTypes sees the stage of its swap), while
    /// stage 3 waits for the top shutter to be down and while stage 8 waits for the fast wave.
    /// </summary>
    public virtual void SetStage()
    {
        // Stage 3 waits for the shutter to come down, and stage 8 waits for the fast wave button.
        bool wait = (stage == 3 && !((TopKerkere)GameObject.Find("TopKerkere").GetComponent(typeof(TopKerkere))).bIsDown) || (stage == 8 && fastWaveObject.collider.enabled);
        // Any empty tile means a clear or refill is still running.
        for (int i = 0; i < tedadSatrhaTypeha; i++)
            for (int x = 0; x < tedadSotoonhaTypeha; x++)
                if (!types[i, x].renderer.enabled)
                    wait = true;
        if (wait)
        {
            InvokeRepeating("SetStage", 0.1f, 0);
            return;
        }
        // The stage moves first, so each case handles the stage being entered.
        stage++;
        switch (stage)
        {
            case 2:
                // The first customers: one sits at (3,3), one walks down lane 2 to be fed by the first match.
                StageTwo();
                SpawnUnit(new Vector2(0, 2), 3, new Vector2(3, 2));
                PlayNextMessage();
                break;
            case 3:
                // Message 4's first step: the shutter lesson. Its second step waits here for the shutter.
                pauseHint.renderer.enabled = true;
                break;
            case 4:
                // The shutter is down: the pause now holds until the player raises it (UnPause), and the
                // first swap waits behind it.
                Anim4Finished();
                OpenSwap(0, new Vector2(2, 2), new Vector2(2, 3));
                break;
            // The second swap is vertical: moving (2,2) to (3,2) makes a run across row 2.
            case 6:
                OpenSwap(1, new Vector2(2, 2), new Vector2(3, 2));
                break;
            case 8:
                // The fast wave lesson: the next stage comes once the fast wave has been used.
                Anim5Finished();
                // The nested call sees stage 8 with the button live and keeps retrying every 0.1 s
                // until FastWave turns it off, then enters 9.
                SetStage();
                break;
            // Stage 10 shows nothing itself; the delayed Stage10 call enters 11 and its message.
            case 10:
                InvokeRepeating("Stage10", 1, 0);
                break;
            case 12:
                // The four-match's swap opens at 13, the stage whose refill afterFillTypes knows.
                SetStage();
                break;
            case 13:
                // The four-match: its chain bread feeds the fast wave's customers and the one at (3,3).
                OpenSwap(2, new Vector2(2, 2), new Vector2(2, 3));
                break;
            // Stage 14 stops the Stage13 poll that scheduled it.
            case 14:
                CancelInvoke("Stage13");
                PlayNextMessage();
                break;
            case 15:
                // Two neighbours for the five-match's splash bread; its swap opens at 16.
                InitUnit(0, new Vector2(3, 1), 2, 0);
                InitUnit(1, new Vector2(3, 2), 2, 0);
                SetStage();
                break;
            // The five-match swap is vertical, between rows 0 and 1 of column 2.
            case 16:
                OpenSwap(3, new Vector2(0, 2), new Vector2(1, 2));
                break;
            case 18:
                Anim6Finished();
                break;
            default:
                // 1, 5, 7, 9, 11 and 17 show the next message.
                PlayNextMessage();
                break;
        }
    }

    /// <summary>
    /// Opens the lesson's swap of tile a with b, its right or lower neighbour: both take taps, each
    /// may move only toward the other, and the hint arrow and Alpha show.
    /// </summary>
    public virtual void OpenSwap(int hint, Vector2 a, Vector2 b)
    {
        TutorialTypeScript tileA = (TutorialTypeScript)types[(int)a.x, (int)a.y].GetComponent(typeof(TutorialTypeScript));
        TutorialTypeScript tileB = (TutorialTypeScript)types[(int)b.x, (int)b.y].GetComponent(typeof(TutorialTypeScript));
        tileA.collider.enabled = true;
        tileB.collider.enabled = true;
        // The same row means a horizontal swap, so a may move right and b left while vertical
        // moves are shut. For (2,2) and (2,3), right and left are set true and down and up false.
        tileA.bAllowRight = tileB.bAllowLeft = a.x == b.x;
        tileA.bAllowDown = tileB.bAllowUp = a.x != b.x;
        // FindMatchAt accepts only this pair, in either order.
        lessonSwap[0] = a;
        lessonSwap[1] = b;
        SetMatchHint(matchHintInfos[hint]);
        GameObject.Find("Alpha").renderer.enabled = true;
    }

    /// <summary>
    /// A dragged tile landed on otherGreed. Only the swap the lesson opened counts. With the two tiles
    /// exchanged in types (and their greeds) the runs of three or more are found and counted as
    /// MainScript.FindMatch counts them: a crossing counts once, as both lengths less the shared tile.
    /// With no run they are exchanged back and false sends them gliding back; else the runs clear and
    /// the lesson moves on: at 13 and 16 once every customer is gone, otherwise after the refill.
    /// </summary>
    public virtual bool FindMatchAt(Vector2 greed, Vector2 otherGreed)
    {
        bIsFindingMatch = false;
        // Any other pair is refused, and the tile glides back.
        if (!((greed == lessonSwap[0] && otherGreed == lessonSwap[1]) || (greed == lessonSwap[1] && otherGreed == lessonSwap[0])))
            return false;
        // The swap is tried in types first, so the scans see the board as it would be after it.
        ExchangeTypes(greed, otherGreed);
        List<MatchNumberClass> hoMatches = new List<MatchNumberClass>();
        List<MatchNumberClass> veMatches = new List<MatchNumberClass>();
        int i = 0;
        int x = 0;
        int y = 0;
        for (i = 0; i < tedadSatrhaTypeha; i++)
            for (x = 0; x < tedadSotoonhaTypeha; x = y)
            {
                // Each row is cut into runs of equal tags, and x jumps to the end of each run, so
                // each run is seen once. Tags A A A B B give one run over columns 0 to 2 of length
                // 3; the B pair is too short.
                for (y = x + 1; y < tedadSotoonhaTypeha && types[i, y].tag == types[i, x].tag; y++) ;
                if (y - x >= 3)
                    hoMatches.Add(new MatchNumberClass(i, new Vector2(x, y - 1), y - x));
            }
        for (x = 0; x < tedadSotoonhaTypeha; x++)
            for (i = 0; i < tedadSatrhaTypeha; i = y)
            {
                // Same scan down each column, with match holding the first and last row of the
                // run.
                for (y = i + 1; y < tedadSatrhaTypeha && types[y, x].tag == types[i, x].tag; y++) ;
                if (y - i >= 3)
                    veMatches.Add(new MatchNumberClass(x, new Vector2(i, y - 1), y - i));
            }
        // With no run, the exchange is undone before returning.
        if (hoMatches.Count + veMatches.Count == 0)
        {
            ExchangeTypes(greed, otherGreed);
            return false;
        }
        int[] hoNum = new int[hoMatches.Count];
        int[] veNum = new int[veMatches.Count];
        for (i = 0; i < hoMatches.Count; i++)
            hoNum[i] = hoMatches[i].length;
        for (x = 0; x < veMatches.Count; x++)
            veNum[x] = veMatches[x].length;
        // A row run and a column run cross when each line lies within the other's span, and both
        // then take the combined size. Three across and three down sharing a tile give 5, so that
        // cross clears as a five-match with Sangak bread and raises bFound5Match.
        for (i = 0; i < hoMatches.Count; i++)
            for (x = 0; x < veMatches.Count; x++)
                if (veMatches[x].line >= hoMatches[i].match.x && veMatches[x].line <= hoMatches[i].match.y && hoMatches[i].line >= veMatches[x].match.x && hoMatches[i].line <= veMatches[x].match.y)
                    hoNum[i] = veNum[x] = hoMatches[i].length + veMatches[x].length - 1;
        // Cells outside every run stay 0, which DestroyMatches skips.
        int[,] matches = new int[tedadSatrhaTypeha, tedadSotoonhaTypeha];
        for (i = 0; i < hoMatches.Count; i++)
        {
            for (y = (int)hoMatches[i].match.x; y <= hoMatches[i].match.y; y++)
                matches[hoMatches[i].line, y] = hoNum[i];
            SetMatchNumberVariable(hoNum[i]);
        }
        for (x = 0; x < veMatches.Count; x++)
        {
            for (y = (int)veMatches[x].match.x; y <= veMatches[x].match.y; y++)
                matches[y, veMatches[x].line] = veNum[x];
            // A crossed column run was counted with its row.
            if (veNum[x] == veMatches[x].length)
                SetMatchNumberVariable(veNum[x]);
        }
        // Closing the swap stops further drops from counting until the next OpenSwap.
        lessonSwap[0] = lessonSwap[1] = new Vector2(-1, -1);
        StartCoroutine_Auto(DestroyMatches(matches));
        // At 13 and 16 the next stage waits for the customers to be gone rather than for the
        // refill.
        if (stage == 13)
            InvokeRepeating("Stage13", 1, 2.5f);
        else
        {
            if (stage == 16)
                InvokeRepeating("Stage17", 1, 0.5f);
            else
                SetStage();
        }
        return true;
    }

    /// <summary>
    /// Exchanges the tiles of two cells in types, each taking its new cell as currentGreed.
    /// </summary>
    public virtual void ExchangeTypes(Vector2 a, Vector2 b)
    {
        // Only the array slots and currentGreed change, not the tiles' positions, so a second call
        // restores the board.
        GameObject tileA = types[(int)a.x, (int)a.y];
        types[(int)a.x, (int)a.y] = types[(int)b.x, (int)b.y];
        types[(int)b.x, (int)b.y] = tileA;
        ((TutorialTypeScript)types[(int)a.x, (int)a.y].GetComponent(typeof(TutorialTypeScript))).currentGreed = a;
        ((TutorialTypeScript)tileA.GetComponent(typeof(TutorialTypeScript))).currentGreed = b;
    }

    /// <summary>
    /// One instance of the text prefab at position shows text and joins list; callers clear their lists.
    /// </summary>
    public virtual void SetText(GameObject prefab, Vector3 position, float size, string text, List<GameObject> list)
    {
        GameObject textObject = (GameObject)Instantiate(prefab, position, Quaternion.identity);
        SetToolkitText(textObject, text);
        list.Add(textObject);
    }

    public virtual void Main()
    {
    }

}
