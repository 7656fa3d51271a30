/*
 * Swaps the windsock sprite's sorting layer to the target layer while flying, and back to the
 * default layer afterwards.
 */
using UnityEngine;

public class HideWindsockWhenHeliFlys : MonoBehaviour 
{
	public SpriteRenderer windsock;
	public string WindsockTargetLayer = "S_DRAG";
	public string WindsockDefaultLayer = "S_ACTIVE";

	public void StartFlying()
	{
		windsock.sortingLayerName = WindsockTargetLayer;
	}

	public void StopFlying()
	{
		windsock.sortingLayerName = WindsockDefaultLayer;
	}
}
