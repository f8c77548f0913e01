using UnityEngine;

/// <summary>
/// A customer of a level: it walks down its lane one cell at a time (greed.x is its place in the
/// queue, greed.y the lane), takes the bread it asks for, pays and leaves.
/// </summary>
[System.Serializable]
public class unit : MonoBehaviour
{
	internal MainScript main;
	internal Vector2 currentGreed;
	internal bool bIsMoving;
	internal bool bReachedEndOfQueue;
	public float waitTime = 10;
	public string neededBreadTag;
	internal int neededBreadAmount = 3;
	public float speed = 60;
	public int killGoldEarn = 50;
	public int threeStarWinGold = 50;
	public GameObject neededBreadText;
	
	public virtual void Start(){
		SetNeededBreadAmount(neededBreadAmount);
	}
	
	public virtual void Update(){
		if(bIsMoving){
			// The cell it walks out of is freed as soon as it sets off.
			ClearGreeds(false);
			Vector3 dest = GreedToWorldPosition(currentGreed);
			if((dest - transform.position).magnitude <= speed * Time.deltaTime){
				transform.position = dest;
				bIsMoving = false;
			}
			else{
				transform.position = transform.position + (dest - transform.position).normalized * speed * Time.deltaTime;
				if(GetComponent<tk2dSpriteAnimator>() != null && !GetComponent<tk2dSpriteAnimator>().Playing)
					GetComponent<tk2dSpriteAnimator>().Play();
			}
		}
	}
	
	public virtual Vector3 GreedToWorldPosition(Vector2 greed){
		return main.GreedToWorldPositionUnits(greed);
	}
	
	public virtual void SetNewGreed(Vector2 greed){
		currentGreed = greed;
	}
	
	public virtual bool IsCurrentGreed(int i, int x){
		return i == (int)currentGreed.x && x == (int)currentGreed.y;
	}
	
	/// <summary>
	/// Empties the cells of main.units that still hold this customer: all of them, or only those
	/// it has left.
	/// </summary>
	public virtual void ClearGreeds(bool bAll){
		for(var i = 0 ; i < main.tedadSatrhaUnitha ; i++)
			for(var x = 0 ; x < main.tedadSotoonhaUnitha ; x++)
				if(main.units[i, x] == gameObject && (bAll || !IsCurrentGreed(i, x)))
					main.units[i, x] = null;
	}
	
	public virtual void SetNeededBreadAmount(int amount){
		neededBreadAmount = amount;
		if(neededBreadText != null){
			neededBreadText.GetComponent<tk2dTextMesh>().text = neededBreadAmount + "";
			neededBreadText.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	public virtual void SetSpeed(float newSpeed){
		speed = newSpeed;
	}
	
	public virtual void StopAnim(){
		if(GetComponent<tk2dSpriteAnimator>() != null)
			GetComponent<tk2dSpriteAnimator>().Stop();
	}
	
	public virtual void ReachedEndOfQueue(){
		bReachedEndOfQueue = true;
		StopAnim();
		// Kept waiting waitTime at the end of its lane, it leaves unserved.
		Invoke("LeaveUnserved", waitTime);
	}
	
	public virtual void LeaveUnserved(){
		main.unsuccessfulUnitKills++;
		DestroyIt();
	}
	
	public virtual int GetHalfRoundUpNeededBreadAmount(){
		return (neededBreadAmount + 1) / 2;
	}
	
	public virtual void OnTriggerEnter(Collider other){
		// Only a flying bread of the kind it asks for is taken; any other passes by.
		if(neededBreadAmount > 0 && other.GetComponent<Bread>() != null && other.tag == neededBreadTag){
			BreadReceived(1, other.tag);
			main.CustomerTookBread();
			other.GetComponent<Bread>().DestoryIt(gameObject);
		}
	}
	
	// Bread that reaches it (a chain link, a splash piece) is taken whatever its kind, while it
	// still needs some; the kind is checked only as a bread flies up its lane (OnTriggerEnter).
	public virtual void BreadReceived(int count, string breadTag){
		if(neededBreadAmount <= 0)
			return;
		main.neededBreadReceived += count;
		SetNeededBreadAmount(Mathf.Max(neededBreadAmount - count, 0));
		if(neededBreadAmount <= 0){
			main.successfulUnitKills++;
			main.UpdateGold(killGoldEarn);
			if(main.coinAudio != null && GameObject.FindGameObjectWithTag("Audio") != null)
				GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScript>().playoneshotaudio(main.coinAudio);
			DestroyIt();
		}
	}
	
	public virtual void DestroyIt(){
		ClearGreeds(true);
		Destroy(gameObject);
		main.CheckForGameEnd();
	}
}
