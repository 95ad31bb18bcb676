/*
 * Serializable tutorial progress plus a file path; each flag matches one in Tutorial_Monitor,
 * where the two basics flags lack the _hasCompleted prefix, and all start false.
 */
using System;

[Serializable]
public class Tutorial_Profile
{
	public string _filePathOfSettingsPrimary;

	public bool _hasCompletedCharacterBasics;
	public bool _hasCompletedExplorationBasics;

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
}
