/*
 * Holds runtime tutorial progress through _current: two basics flags, then prompt and exploration
 * flags for the village, museum, lab and four bonfires. Tutorial_Profile names the two basics
 * flags _hasCompletedCharacterBasics and _hasCompletedExplorationBasics, so copying between them
 * must match those pairs by hand.
 */
using UnityEngine;

public class Tutorial_Monitor : MonoBehaviour
{
	public static Tutorial_Monitor _current;

	public bool _characterBasicsComplete;
	public bool _explorationBasicsComplete;

	public bool _hasCompletedVillagePrompts;
	public bool _hasCompletedMuseumPrompts;
	public bool _hasCompletedLabPrompts;

	public bool _hasCompletedBonfire1Prompts;
	public bool _hasCompletedBonfire2Prompts;
	public bool _hasCompletedBonfire3Prompts;
	public bool _hasCompletedBonfire4Prompts;

	public bool _hasCompletedVillageExploration;
	public bool _hasCompletedMuseumExploration;
	public bool _hasCompletedLabExploration;

	public bool _hasCompletedBonfire1Exploration;
	public bool _hasCompletedBonfire2Exploration;
	public bool _hasCompletedBonfire3Exploration;
	public bool _hasCompletedBonfire4Exploration;

	public void Awake()
	{
		_current = this;
	}
}
