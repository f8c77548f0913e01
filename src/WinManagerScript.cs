/*
 * Animates a final score and star rating. BeginClass stores the score and star count and starts
 * CountScore, which raises a displayed count by countInterval every 0.05 s until it reaches the
 * score, redrawing the text each step. SetStars and starAnimCompleted then alternate. SetStars
 * plays one shared star animation over Star1, Star2 or Star3, chosen by currentSettingStar. Its
 * completion fills that star, plays its sound and advances the counter. When the counter drops to
 * 0, SetStars hides the animation and pauses MainScript, or else TutorialMainScript.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public partial class WinManagerScript : MonoBehaviour
{
	internal int score;
	internal int countedScore;
	internal int stars;
	internal int gainedStar;
	public GameObject textLoc;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	public GameObject starAnimPrefab;
	public int countInterval;
	public GameObject textPrefab;
	internal GameObject starAnim;
	/// <summary>
	/// The star being animated, 1 to 3; 0 means the sequence is over.
	/// </summary>
	internal int currentSettingStar = 1;
	internal List<GameObject> scoreText = new List<GameObject>();
	public AudioClip oneStarAudio;
	public AudioClip twoStarAudio;
	public AudioClip threeStarAudio;
	public string fullStarSpriteName;
	public virtual void BeginClass(int newScore, int newStars)
	{
		this.score = newScore;
		this.stars = newStars;
		// The direct call shows the first step at once instead of after the first 0.05 s.
		this.CountScore();
		base.InvokeRepeating("CountScore", 0.05f, 0.05f);
	}
	
	public virtual void CountScore()
	{
		// Example: score 250 and countInterval 100 show 100, then 200, then 250, because 200 + 100
		// is clamped to 250. A score of 0 finishes on the first call, and countInterval must be
		// positive for the count ever to reach a positive score.
		if (this.countedScore + this.countInterval >= this.score)
		{
			this.countedScore = Mathf.Clamp(this.countedScore + this.countInterval, 0, this.score);
			base.CancelInvoke("CountScore");
			// Counting has ended, so SetStars is queued with a 0.2 s delay.
			base.InvokeRepeating("SetStars", 0.2f, 0f);
		}
		else
		{
			this.countedScore += this.countInterval;
		}
		this.SetScoreText(this.textLoc.transform.position, 7f, this.countedScore.ToString(), this.scoreText);
	}
	
	public virtual void SetStars()
	{
		GameObject star = null;
		switch (this.currentSettingStar)
		{
		case 1:
			star = this.Star1;
			break;
		case 2:
			star = this.Star2;
			break;
		case 3:
			star = this.Star3;
			break;
		}
		if (this.currentSettingStar >= 1 && this.currentSettingStar <= 3)
		{
			// A single starAnim instance is made on first use and then moved to each later star.
			if (this.starAnim == null)
			{
				this.starAnim = (GameObject)UnityEngine.Object.Instantiate(this.starAnimPrefab, star.transform.position, Quaternion.identity);
			}
			else
			{
				this.starAnim.transform.position = star.transform.position;
			}
			this.starAnim.transform.position = new Vector3(this.starAnim.transform.position.x, this.starAnim.transform.position.y, this.starAnim.transform.position.z - 1f);
			// If the animator, its library or its "Star" clip is missing, nothing plays and
			// starAnimCompleted is never called, so the sequence stops at this star. Assigning
			// AnimationCompleted replaces any earlier handler rather than adding one.
			if (this.starAnim.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)this.starAnim.GetComponent(typeof(tk2dSpriteAnimator))).Library != null && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((tk2dSpriteAnimator)this.starAnim.GetComponent(typeof(tk2dSpriteAnimator))).Library.GetClipByName("Star"), null))
			{
				this.starAnim.renderer.enabled = true;
				((tk2dSpriteAnimator)this.starAnim.GetComponent(typeof(tk2dSpriteAnimator))).Play();
				((tk2dSpriteAnimator)this.starAnim.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = this.starAnimCompleted;
			}
		}
		else
		{
			this.starAnim.renderer.enabled = false;
			if (GameObject.FindGameObjectWithTag("MainScript") != null)
			{
				((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).Pause();
			}
			else if (GameObject.FindGameObjectWithTag("TutorialMainScript") != null)
			{
				((TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof(TutorialMainScript))).Pause();
			}
		}
	}
	
	/// <summary>
	/// Replaces the text held in list with one textPrefab instance showing text at position.
	/// </summary>
	public virtual void SetScoreText(Vector3 position, float size, string text, List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			UnityEngine.Object.Destroy(list[i]);
		}
		list.Clear();
		GameObject textObject = (GameObject)UnityEngine.Object.Instantiate(this.textPrefab, position, Quaternion.identity);
		((tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh))).text = text;
		((tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh))).Commit();
		list.Add(textObject);
	}
	
	/// <summary>
	/// A star's animation ended: the star sounds and shows full, then the next earned star plays;
	/// after the last one 0 makes SetStars end the sequence.
	/// </summary>
	public virtual void starAnimCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		GameObject star = null;
		AudioClip starAudio = null;
		switch (this.currentSettingStar)
		{
		case 1:
			star = this.Star1;
			starAudio = this.oneStarAudio;
			break;
		case 2:
			star = this.Star2;
			starAudio = this.twoStarAudio;
			break;
		case 3:
			star = this.Star3;
			starAudio = this.threeStarAudio;
			break;
		}
		if (starAudio != null && GameObject.FindGameObjectWithTag("Audio") != null)
		{
			((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof(AudioScript))).playoneshotaudio(starAudio);
		}
		((tk2dSprite)star.GetComponent(typeof(tk2dSprite))).SetSprite(this.fullStarSpriteName);
		// Example: with stars 2, the counter goes 1, 2, then 0, so Star1 and Star2 are filled, and
		// the next SetStars call takes its end branch.
		if (this.currentSettingStar < this.stars)
		{
			this.currentSettingStar++;
		}
		else
		{
			this.currentSettingStar = 0;
		}
		this.SetStars();
	}
}
