using UnityEngine;

[System.Serializable]
public class MatchParticles : MonoBehaviour {
	//plays the particle that will explode or make match animation
	// Use this for initialization
	public void Start () {
		// Without an animator or an assigned library, nothing plays and the object is never
		// destroyed by this script.
		if(gameObject.GetComponent(typeof(tk2dSpriteAnimator)) != null && ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Library != null)
		{
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play();
			((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => AnimationCompleted();
		}
	}
	
	/// <summary>
	/// Destroying the GameObject also removes this component; the second Destroy targets the same
	/// component.
	/// </summary>
	public void AnimationCompleted ()
	{
		Destroy(gameObject);
		Destroy(this);
	}
}
