/*
 * Runs a boss that must receive a set number of breads before a time limit, driven by Unity invoke
 * timers, one coroutine and sprite-animation completion callbacks. After init puts it on a random
 * grid cell and schedules NextMove, the boss regains strength and repeatedly checks for loss and
 * for its next blink. Each blink, on a timer or when a bread hits it while awake, plays the Blink
 * clip, and that clip's completion moves the boss and costs strength. At zero strength it rests in
 * PreNextRound, and only then do breads leaving its trigger count toward neededBread. Running out
 * of time shows the lost menu; receiving every bread records stars in PlayerPrefs and shows the
 * win menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Boss1Script : MonoBehaviour
{
	/// <summary>
	/// Set only by init; every method that reads matchBeginTime, grid sizes or the menus needs init
	/// to have run first.
	/// </summary>
	internal MainScript mainScript;
	
	/// <summary>
	/// Start replaces this with a child object when the boss has children; SetStrengthPercent
	/// scales its x axis.
	/// </summary>
	public GameObject strengthBar;
	
	/// <summary>
	/// Seconds between blinks: x applies at 0% strength and y at 100%, linearly between, so a
	/// weaker boss blinks more often.
	/// </summary>
	public Vector2 blinkTimeRange = new Vector2(1, 4);
	
	/// <summary>
	/// Regen rate: y applies at 0% strength and x at 100%, so a weak boss recovers faster; Regen
	/// adds one hundredth of the current value per call.
	/// </summary>
	public Vector2 regenRange = new Vector2(5, 20);
	
	/// <summary>
	/// Strength lost on each blink; once the clamped result is exactly 0 the boss rests.
	/// </summary>
	public float blinkStrengthDecrease = 10f;
	
	/// <summary>
	/// Kept within 0..100 by SetStrengthPercent; drives the blink interval, the regen rate and the
	/// bar width.
	/// </summary>
	internal float strengthPercent = 100f;
	
	/// <summary>
	/// Time of the last blink or of NextMove; CheckBlink measures the next interval from here.
	/// </summary>
	internal float lastBlinkTime;
	
	/// <summary>
	/// Seconds PreNextRound spends refilling strength from 0 to 100, at one point per step.
	/// </summary>
	public float waitTime = 5f;
	
	/// <summary>
	/// Seconds from matchBeginTime: reaching it loses the match, and the on-screen countdown starts
	/// from it; init copies it from the NextLevel object when one exists.
	/// </summary>
	public float oneStarsGameWinTime;
	
	/// <summary>
	/// A win whose whole elapsed seconds are at most this earns two stars; at most
	/// threeStarsGameWinTime earns three.
	/// </summary>
	public float twoStarsGameWinTime;
	
	public float threeStarsGameWinTime;
	
	public GameObject TextMeshPrefab;
	
	public Vector3 breadsLeftTextPos;
	
	/// <summary>
	/// Breads still to receive; BreadReceived counts it down and the match is won when it reaches
	/// 0.
	/// </summary>
	public int neededBread;
	
	/// <summary>
	/// Created in init; its position anchors the needed-bread digits.
	/// </summary>
	internal GameObject breadsLeftText;
	
	/// <summary>
	/// Last collider accepted by OnTriggerEnter, so the same bread entering again does not cause a
	/// second blink.
	/// </summary>
	internal Collider lastRecievedBread;
	
	/// <summary>
	/// True only during PreNextRound's refill; OnTriggerExit scores breads only then.
	/// </summary>
	public bool bIsTired;
	
	public Vector3 timerTextPosition;
	
	public AudioClip breathingAudio;
	
	public AudioClip blinkingAudio;
	
	public AudioClip loseAudio;
	
	public AudioClip winAudio;
	
	/// <summary>
	/// Text objects currently showing neededBread; SetNeededBreadText destroys and refills them.
	/// </summary>
	internal List<GameObject> textList = new List<GameObject>();
	
	/// <summary>
	/// Text objects currently showing the countdown; InitTimerText destroys and refills them.
	/// </summary>
	internal List<GameObject> timerTextList = new List<GameObject>();
	
	/// <summary>
	/// Seconds left before the one-star limit, never below 0.
	/// </summary>
	internal float remainingTime;
	
	internal int messageStage;
	
	public virtual void Start()
	{
		// Only the first child is used: the inner loop leaves strengthBar on that child's last
		// child, or on the child itself when it has none, and break skips the others.
		foreach ( Transform child in transform )
		{
			strengthBar = child.gameObject;
			foreach ( Transform childBar in strengthBar.transform )
			{
				strengthBar = childBar.gameObject;
			}
			break;
		}
	}
	
	public virtual void init( MainScript newMainScript )
	{
		mainScript = newMainScript;
		// Rows start at 1 and columns at 0, as in blink().
		Vector2 greedLoc = new Vector2(UnityEngine.Random.Range(1, mainScript.tedadSatrhaUnitha), UnityEngine.Random.Range(0, mainScript.tedadSotoonhaUnitha));
		transform.position = mainScript.GreedToWorldPositionUnits(greedLoc);
		breadsLeftText = (GameObject)UnityEngine.Object.Instantiate(TextMeshPrefab, breadsLeftTextPos, Quaternion.identity);
		SetNeededBreadText();
		// Without a NextLevel-tagged object the inspector thresholds stay in use.
		if (GameObject.FindGameObjectWithTag("NextLevel") != null)
		{
			oneStarsGameWinTime = ((level)GameObject.FindGameObjectWithTag("NextLevel").GetComponent(typeof(level))).oneStarGold;
			twoStarsGameWinTime = ((level)GameObject.FindGameObjectWithTag("NextLevel").GetComponent(typeof(level))).twoStarGold;
			threeStarsGameWinTime = ((level)GameObject.FindGameObjectWithTag("NextLevel").GetComponent(typeof(level))).threeStarGold;
		}
		// Comes after the thresholds are copied because the countdown starts from
		// oneStarsGameWinTime.
		InitTimerText();
		// Starts the first round one second after init.
		InvokeRepeating("NextMove", 1, 0);
	}
	
	public virtual void SetNeededBreadText()
	{
		// Old digits are destroyed before new ones are drawn, so repeated calls never stack text;
		// before init creates breadsLeftText the list is only cleared.
		for ( int i = 0; i < textList.Count; i++ )
		{
			UnityEngine.Object.Destroy(textList[i]);
		}
		textList.Clear();
		if ( breadsLeftText != null )
		{
			mainScript.SetText(mainScript.gameTextPrefab, breadsLeftText.transform.position, 7, neededBread.ToString(), textList);
		}
	}
	
	public virtual void InitTimerText()
	{
		// Whole seconds are rounded up, so the count reaches 0 only when the time is up.
		remainingTime = Mathf.Max(oneStarsGameWinTime - (UnityEngine.Time.time - mainScript.matchBeginTime), 0);
		for ( int i = 0; i < timerTextList.Count; i++ )
		{
			UnityEngine.Object.Destroy(timerTextList[i]);
		}
		timerTextList.Clear();
		// Example: a 60 s limit with 12.3 s elapsed gives remainingTime 47.7, drawn as 48.
		mainScript.SetText(mainScript.gameTextPrefab, timerTextPosition, 7, Mathf.CeilToInt(remainingTime).ToString(), timerTextList);
	}
	
	public virtual void SetTime()
	{
		// Nothing to show before init; the text is redrawn only when the shown second changes.
		if ( mainScript != null )
		{
			// Taken before remainingTime is refreshed, so it is the second now on screen; 47.02
			// shows 48, and at 46.99 the new value 47 differs and the text is redrawn.
			int shownTime = Mathf.CeilToInt(remainingTime);
			remainingTime = Mathf.Max(oneStarsGameWinTime - (UnityEngine.Time.time - mainScript.matchBeginTime), 0);
			if ( Mathf.CeilToInt(remainingTime) != shownTime )
			{
				InitTimerText();
			}
		}
	}
	
	public virtual void NextMove()
	{
		// Resetting lastBlinkTime makes the first blink wait a full interval; MyUpdate runs until
		// a blink or a loss cancels it, while Regen keeps running through blinks until strength
		// reaches 0 or the match is lost.
		SetIdleAnimation();
		lastBlinkTime = UnityEngine.Time.time;
		InvokeRepeating("Regen", 0.025f, 0.025f);
		InvokeRepeating("MyUpdate", 0.025f, 0.025f);
	}
	
	public virtual void Update()
	{
		// Refreshed every frame, apart from the invoke timers, so the countdown keeps moving
		// during blinks and rests.
		SetTime();
	}
	
	public virtual void MyUpdate()
	{
		CheckEndGame();
		CheckBlink();
	}
	
	public virtual void CheckEndGame()
	{
		// The match is lost once elapsed time since matchBeginTime reaches the one-star limit;
		// this runs every 0.025 s or 0.01 s while MyUpdate is scheduled, so losing is checked only
		// while the boss is awake, not during a blink or rest.
		if (UnityEngine.Time.time - mainScript.matchBeginTime >= oneStarsGameWinTime)
		{
			// Collider off and both invokes cancelled so breads cannot hit the boss and strength
			// stops changing; the Defeat clip's completion leads to LostTheMatch.
			Disable();
			CancelInvoke("MyUpdate");
			CancelInvoke("Regen");
			SetLostAnimation();
		}
	}
	
	public virtual float GetCurrentRegen()
	{
		// Linear from regenRange.y at 0% to regenRange.x at 100%; with the default (5, 20), 50%
		// gives 20 - 15 * 0.5 = 12.5.
		return regenRange.y - (regenRange.y - regenRange.x) * strengthPercent / 100;
	}
	
	public virtual void Regen()
	{
		// At 50% strength with the defaults this adds 0.125 points per call; SetStrengthPercent
		// caps the result at 100.
		SetStrengthPercent(strengthPercent + (GetCurrentRegen() / 100));
	}
	
	public virtual void CheckBlink()
	{
		// With the default range (1, 4), full strength waits 4 s between blinks, 50% waits 2.5 s
		// and 0% waits 1 s.
		float currentBlinkTime = blinkTimeRange.x + (blinkTimeRange.y - blinkTimeRange.x) * strengthPercent / 100;
		if (UnityEngine.Time.time >= currentBlinkTime + lastBlinkTime)
		{
			// The collider is turned off as the blink starts, so breads cannot hit the boss
			// mid-teleport; blink() turns it back on. MyUpdate pauses until the blink ends.
			Disable();
			CancelInvoke("MyUpdate");
			SetBlinkAnimation();
		}
	}
	
	public virtual void Disable()
	{
		// Turning the collider off is what stops bread hits: during blinks, after a loss and for
		// the first half second of a rest.
		gameObject.collider.enabled = false;
	}
	
	public virtual void Enable()
	{
		gameObject.collider.enabled = true;
	}
	
	public virtual void SetStrengthPercent( float newStrength )
	{
		// Only the bar's x scale changes, so 75 gives 0.75 with y and z kept; the clamp lets
		// blink() test for exactly 0.
		strengthPercent = Mathf.Clamp(newStrength, 0, 100);
		if ( strengthBar != null )
		{
			Vector3 barScale = strengthBar.transform.localScale;
			barScale.x = strengthPercent / 100;
			strengthBar.transform.localScale = barScale;
		}
	}
	
	public virtual void blink()
	{
		// Runs when the Blink clip finishes: the boss moves to a new random cell, pays
		// blinkStrengthDecrease and restarts its blink timer.
		if ( blinkingAudio != null && GameObject.FindGameObjectWithTag("Audio") != null )
		{
			((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof(AudioScript))).playoneshotaudio(blinkingAudio);
		}
		Enable();
		Vector2 greedLoc = new Vector2(UnityEngine.Random.Range(1, mainScript.tedadSatrhaUnitha), UnityEngine.Random.Range(0, mainScript.tedadSotoonhaUnitha));
		transform.position = mainScript.GreedToWorldPositionUnits(greedLoc);
		SetStrengthPercent(strengthPercent - blinkStrengthDecrease);
		lastBlinkTime = UnityEngine.Time.time;
		// MyUpdate was already cancelled when the blink started; this keeps it stopped until
		// AfterBlinkAnimCompleted restarts it.
		if ( IsInvoking("MyUpdate") )
		{
			CancelInvoke("MyUpdate");
		}
		// With the default 10-point cost, 8% strength clamps to 0 and the boss rests, while 18%
		// drops to 8 and plays AfterBlink.
		if ( strengthPercent == 0 )
		{
			CancelInvoke("Regen");
			StartCoroutine(PreNextRound());
		}
		else
		{
			SetAfterBlinkAnimation();
		}
	}
	
	
	//  public  FSM Animations start
	
	public virtual void SetBlinkAnimation()
	{
		// Each Set...Animation plays its clip only when the animator, its library and the named
		// clip all exist; the completion callback is assigned with =, replacing any earlier one,
		// and Blink's callback is blink().
		if ( (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("Blink"), null) == false )
		{
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).playAutomatically = false;
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("Blink");
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => BlinkAnimCompleted();
		}
	}
	

	public virtual void SetAfterBlinkAnimation()
	{
		// AfterBlink's completion hands control to AfterBlinkAnimCompleted.
		if ( (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("AfterBlink"), null) == false )
		{
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).playAutomatically = false;
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("AfterBlink");
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => AfterBlinkAnimCompleted();
		}
	}
	

	public virtual void SetIdleAnimation()
	{
		// Idle loops with playAutomatically on and assigns no completion callback.
		if ( (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("Idle"), null) == false )
		{
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).playAutomatically = true;
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("Idle");
		}
	}
	

	public virtual void SetLostAnimation()
	{
		// Defeat's completion goes to LostTheMatch.
		if ( (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("Defeat"), null) == false )
		{
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).playAutomatically = false;
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("Defeat");
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => LostAnimCompleted();
		}
	}
	

	public virtual void SetRestAnimation()
	{
		// Rest assigns no callback; PreNextRound, not the animation, decides when resting ends.
		if ( (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("Rest"), null) == false )
		{
			print("SetRestAnimation");
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("Rest");
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).playAutomatically = true;
		}
	}
	

	public virtual void AfterBlinkAnimCompleted()
	{
		Enable();
		SetIdleAnimation();
		// MyUpdate restarts at 0.01 s here, shorter than the 0.025 s NextMove uses; the blink
		// never stopped Regen.
		InvokeRepeating("MyUpdate", 0.01f, 0.01f);
	}
	
	public virtual void BlinkAnimCompleted()
	{
		blink();
	}
	
	public virtual void LostAnimCompleted()
	{
		LostTheMatch();
	}
	
	public virtual void RestAnimFinished()
	{
	}
	
	public virtual IEnumerator PreNextRound()
	{
		// Collider off for half a second, then back on with bIsTired set so breads leaving the
		// trigger now score.
		Disable();
		yield return new WaitForSeconds(0.5f);
		bIsTired = true;
		Enable();
		SetRestAnimation();
		if ( breathingAudio != null && GameObject.FindGameObjectWithTag("Audio") != null )
		{
			((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof(AudioScript))).playoneshotaudio(breathingAudio);
		}
		// One point per step of waitTime / 100 seconds; with the default 5 s that is 0.05 s per
		// step, about 5 s from 0 to 100.
		while ( strengthPercent < 100 )
		{
			SetStrengthPercent(strengthPercent + 1);
			yield return new WaitForSeconds(waitTime / 100);
		}
		bIsTired = false;
		// Resets the blink timer and restarts Regen and MyUpdate for the next round.
		NextMove();
	}
	
	public virtual void OnTriggerEnter( Collider other )
	{
		// Only Bread objects count, and a collider equal to lastRecievedBread is ignored.
		if ( lastRecievedBread != other && (Bread)other.gameObject.GetComponent(typeof(Bread)) != null )
		{
			lastRecievedBread = other;
			Vector3 breadPosition = other.gameObject.transform.position;
			// The bread's z ends at the boss's z minus 2: the first write copies the boss z, the
			// second subtracts 2 from it.
			breadPosition.z = gameObject.transform.position.z;
			other.gameObject.transform.position = breadPosition;
			breadPosition.z = other.gameObject.transform.position.z - 2;
			other.gameObject.transform.position = breadPosition;
			// A hit makes an awake boss blink at once, with the same steps as CheckBlink; during
			// AfterBlink or a rest MyUpdate is not scheduled, so hits there cause no blink.
			if ( IsInvoking("MyUpdate") == true )
			{
				gameObject.collider.enabled = false;
				CancelInvoke("MyUpdate");
				SetBlinkAnimation();
			}
		}
	}
	//  public FSM Animations end
	
	public virtual void OnTriggerExit( Collider other )
	{
		// Breads score on leaving the trigger, only while resting and without the
		// lastRecievedBread check; BreadReceived takes off one bread whatever its arguments, and
		// the bread is then destroyed.
		if ( bIsTired == true )
		{
			if ( (Bread)other.gameObject.GetComponent(typeof(Bread)) != null )
			{
				BreadReceived(1, other.gameObject.tag);
				((Bread)other.gameObject.GetComponent(typeof(Bread))).DestoryIt(other.gameObject);
			}
		}
	}
	
	public virtual void WonTheMatch()
	{
		// Within this class it is reached only through BreadReceived from OnTriggerExit during a
		// rest, when Regen and MyUpdate are already cancelled.
		if ( winAudio != null && GameObject.FindGameObjectWithTag("Audio") != null )
		{
			((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof(AudioScript))).playoneshotaudio(winAudio);
		}
		gameObject.collider.enabled = false;
		// The rest ends here, so it cannot wake the boss over its Victory clip.
		StopAllCoroutines();
		mainScript.disablere.renderer.enabled = true;
		mainScript.disablere.collider.enabled = true;
		SetWinAnimation();
	}
	
	public virtual void SetWinAnimation()
	{
		// When Victory is missing, the win steps run at once instead of waiting for the clip.
		if ( (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("Victory"), null) == false )
		{
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).playAutomatically = false;
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("Victory");
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => WonAnimCompleted();
		}
		else
		{
			WonAnimCompleted();
		}
	}
	

	public virtual void WonAnimCompleted()
	{
		print("WonAnimCompleted");
		int times;
		times = 0;
		// Whole seconds, truncated: 30.9 s counts as 30, which still earns three stars when
		// threeStarsGameWinTime is 30.
		times = (int)(UnityEngine.Time.time - mainScript.matchBeginTime);
		Vector3 tempMenuPos = mainScript.winMenuLevel.transform.position;
		tempMenuPos.z = -30;
		mainScript.winMenuLevel.transform.position = tempMenuPos;
		// Destroy waits until the end of the frame, so removing children while walking
		// winMenuLevel's transform does not disturb the loop; Next is shifted and set to send
		// InitFinalMesssage on click.
		foreach ( Transform child in mainScript.winMenuLevel.transform )
		{
			if ( child.name == "LevelSelection" )
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
			else 
			{
				if ( child.name == "MainMenu" )
				{
					UnityEngine.Object.Destroy(child.gameObject);
				}
				else 
				{
					if ( child.name == "Next" )
					{
						Vector3 nextPosition = child.transform.position;
						nextPosition.x = child.transform.position.x + 100;
						child.transform.position = nextPosition;
						((tk2dUIItem)child.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "InitFinalMesssage";
					}
					else 
					{
						if ( child.name == "Restart" )
						{
							Vector3 restartPosition = child.transform.position;
							restartPosition.x = child.transform.position.x + 120;
							child.transform.position = restartPosition;
						}
					}
				}
			}
		}
		//Three star
		if ( times <= threeStarsGameWinTime )
		{
			print("three star " + PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName));
			// PlayerPrefs key levelName holds the best star count and levelName + "Score" the best
			// time in seconds; the time is stored only on three-star runs, and stars are only
			// raised, never lowered.
			if ( PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName) == true )
			{
				print(!PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") + "" + PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") + "" + PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") + "" + times);
				// The time is replaced only when none is stored or the stored one is larger:
				// stored 28 and times 25 saves 25, while times 29 keeps 28.
				if ( PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") == false || PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") == true && PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") > times )
				{
					PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score", times);
					print("------------------" + ((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score");
				}
				
				if ( PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName) < 3 )
				{
					PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 3);
				}
			}
			else
			{
				PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 3);
				PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score", times);
			}
		}
		//Second star
		else 
		{
			// With thresholds 30 and 45, a 40 s win misses three stars but earns two; a stored 3
			// stays because only values below 2 are raised.
			if ( times <= twoStarsGameWinTime )
			{
				print("two star");
				if ( PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName) == true )
				{
					if ( PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName) < 2 )
					{
						PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 2);
					}
				}
				else 
				{
					PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 2);
				}
			}
			//one star
			else 
			{
				// Slower than both thresholds: 1 is written only when no rating exists or the
				// stored one is below 1.
				if ( PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName) == false )
				{
					print("one star");
					PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 1);
				}
				else 
				{
					if ( PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName) < 1 )
					{
						PlayerPrefs.SetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 1);
					}
				}
			}
		}
		// Opens the win menu with the same star choice before the boss object is destroyed.
		SetWinScore();
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public virtual void LostTheMatch()
	{
		print("LostTheMatch");
		if ( loseAudio != null && GameObject.FindGameObjectWithTag("Audio") != null )
		{
			((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof(AudioScript))).playoneshotaudio(loseAudio);
		}
		mainScript.disablere.renderer.enabled = true;
		mainScript.disablere.collider.enabled = true;
		// ScoreTitle is hidden on the lost menu, which is then moved into view at menusLoc.
		foreach ( Transform child in mainScript.lostMenuLevel.transform )
		{
			if ( child.name == "ScoreTitle" )
			{
				child.renderer.enabled = false;
			}
		}
		mainScript.lostMenuLevel.transform.position = mainScript.menusLoc;
	}
	
	public virtual void SetWinScore()
	{
		print("SetWinScore");
		// Called in the same frame as WonAnimCompleted, so this yields the same truncated seconds.
		int times = (int)(UnityEngine.Time.time - mainScript.matchBeginTime);
		mainScript.disablere.renderer.enabled = true;
		mainScript.disablere.collider.enabled = true;
		mainScript.winMenuLevel.transform.position = mainScript.menusLoc;
		// Stars here use the thresholds copied in init, as WonAnimCompleted does.
		if ( times <= threeStarsGameWinTime )
		{
			((WinManagerScript)mainScript.winMenuLevel.GetComponent(typeof(WinManagerScript))).BeginClass((int)(UnityEngine.Time.time - mainScript.matchBeginTime), 3);
		}
		else 
		{
			if ( times <= twoStarsGameWinTime )
			{
				((WinManagerScript)mainScript.winMenuLevel.GetComponent(typeof(WinManagerScript))).BeginClass((int)(UnityEngine.Time.time - mainScript.matchBeginTime), 2);
			}
			else 
			{
				((WinManagerScript)mainScript.winMenuLevel.GetComponent(typeof(WinManagerScript))).BeginClass((int)(UnityEngine.Time.time - mainScript.matchBeginTime), 1);
			}
		}
	}
	
	public virtual void BreadReceived( int breadNumbers, string breadTag )
	{
		// The guard keeps the count from going below 0, so WonTheMatch fires once; neededBread 3
		// wins on the third counted bread, and later breads change nothing.
		if ( neededBread > 0 )
		{
			--neededBread;
			print("bread recieved");
			SetNeededBreadText();
			if ( neededBread <= 0 )
			{
				WonTheMatch();
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
