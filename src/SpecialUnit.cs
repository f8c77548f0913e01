using UnityEngine;

/// <summary>
/// A customer two lanes wide: it holds the cells of lanes greed.y and greed.y+1 and stands
/// between them.
/// </summary>
[System.Serializable]
public class SpecialUnit : unit
{
	public override Vector3 GreedToWorldPosition(Vector2 greed){
		return main.GreedToWorldPositionSpecialUnits(greed);
	}
	
	public override bool IsCurrentGreed(int i, int x){
		return i == (int)currentGreed.x && (x == (int)currentGreed.y || x == (int)currentGreed.y + 1);
	}
}
