/*
 * Hands back one of its listed events, chosen at random, from GetEvent.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "HellAssets/Data/RandomEvents/RandomEventCombinedRandom")]
public class RandomEventCombinedRandom : RandomEvent
{
    [SerializeField]
    private List<RandomEvent> RandomEventsCombined = new List<RandomEvent>();

	public override RandomEvent GetEvent()
	{
		// Integer Range excludes its maximum, so three events give index 0, 1 or 2.
		int index = Random.Range(0, RandomEventsCombined.Count);
		return RandomEventsCombined[index];
	}
}
