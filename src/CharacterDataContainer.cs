/*
 * Serializable per-character save record: shop, quest, notebook and forge trackers plus a scene
 * name; Player.Rpc_SyncPlayerData merges JSON into a player's copy.
 */
using System;

[Serializable]
public class CharacterDataContainer
{
	public Player.Data_ShopPlayerInteraction _shopPlayerInteractions;
	public Player.Data_ShopPlayerInteractionPostTutorial _shopPostTutorialPlayerInteractions;
	public Player.Data_QuestPlayerInteraction _questPlayerInteractions;
	public Player.Data_QuestNPCTracker _questPlayerTrack;
	public Player.CrypticNotebook _notebookPlayerTracker;
	public Player.GemForge _forgePlayerTracker;

	public string _setSceneName;
}
