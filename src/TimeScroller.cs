using UnityEngine;

/// <summary>
/// The gold bar of a level: its bar grows from empty to full as the gold goes from 0 to the
/// three-star gold, with marks where one and two stars are reached.
/// </summary>
[System.Serializable]
public class TimeScroller : MonoBehaviour
{
	public GameObject bar;
	public GameObject oneStarMark;
	public GameObject twoStarMark;
	public float barLength = 200;
	internal int oneStarGold;
	internal int twoStarGold;
	internal int threeStarGold;
	
	public virtual void init(int oneStar, int twoStar, int threeStar){
		oneStarGold = oneStar;
		twoStarGold = twoStar;
		threeStarGold = threeStar;
		// The marks sit along the bar, measured from its left end at this object's position.
		if(oneStarMark != null)
			oneStarMark.transform.position = transform.position + new Vector3(barLength * oneStarGold / threeStarGold, 0, -1);
		if(twoStarMark != null)
			twoStarMark.transform.position = transform.position + new Vector3(barLength * twoStarGold / threeStarGold, 0, -1);
		UpdateScroller(0);
	}
	
	public virtual void UpdateScroller(int gold){
		Vector3 scale = bar.transform.localScale;
		scale.x = threeStarGold > 0 ? Mathf.Clamp((float)gold / threeStarGold, 0, 1) : 0;
		bar.transform.localScale = scale;
	}
}
