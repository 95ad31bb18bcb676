/*
 * Checks NetNPC behaviour driven by the host's frame loop: look-at layer weighting, waypoint
 * navigation, shopkeep listing and buybacks, cross-fades and timed self-destruction. The
 * constructor clears the scene and adds a Networking_Plugin and a CardLookupDatabase that lists
 * c_potion as its only consumable card. Npc builds each NPC with an identity and an animator.
 * Timing tests count 0.5 s frames and assert on each side of a boundary.
 */
using System.Linq;
using Mirror;
using UnityEngine;
using Xunit;

public class NpcTests
{
	readonly ScriptableShopkeep _shop = new ScriptableShopkeep();

	public NpcTests()
	{
		Host.UnloadScene();
		new GameObject("Network").AddComponent<Networking_Plugin>();
		new GameObject("Cards").AddComponent<CardLookupDatabase>()._consumableCardUIDs.Add("c_potion");
	}

	static NetNPC Npc(bool owned = false)
	{
		var go = new GameObject("NPC");
		go.AddComponent<NetworkIdentity>().isOwned = owned;
		var npc = go.AddComponent<NetNPC>();
		npc._animator = go.AddComponent<Animator>();
		return npc;
	}

	static ShopkeepItemStruct Entry(string uid, ShopkeepType type) => new ShopkeepItemStruct { cardUID = uid, shopkeepType = type };

	[Fact]
	public void LookAt_InteractingPlayer_WeighsLayerOneUntilTenSecondsAfter()
	{
		var npc = Npc();
		npc._lookAtInteractedPeer = true;
		npc._netSyncPlayerInteraction = new GameObject("Player").AddComponent<Player>();
		Host.RunFrame(0.5f);
		Assert.Equal(1f, npc._animator.GetLayerWeight(1));

		npc._netSyncPlayerInteraction = null;
		// Nineteen 0.5 s frames reach 9.5 s after the player was cleared, and the weight still
		// holds. The next frame makes it 10 s and drops the weight to 0.
		Host.RunFrames(9.5f, 0.5f);
		Assert.Equal(1f, npc._animator.GetLayerWeight(1));
		Host.RunFrame(0.5f);
		Assert.Equal(0f, npc._animator.GetLayerWeight(1));
	}

	[Fact]
	public void Navigation_OnServer_WaitsWalksWaypointsAndStopsAfterLast()
	{
		var npc = Npc();
		npc._hasNavigation = true;
		npc._moveSpeed = 4f;
		npc._bufferBetweenPoints = 1f;
		npc._navigationWaypoints = new[] { 2f, 4f }.Select(z =>
		{
			var point = new GameObject("Waypoint").AddComponent<FriendlyNPCNavigationPoint>();
			point.transform.position = new Vector3(0f, 0f, z);
			point._navigationDistance = 0.1f;
			point._bufferTimeOnArrival = 1f;
			return point;
		}).ToArray();
		void Step(float z, int waypoint, bool moving)
		{
			Host.RunFrame(0.5f);
			Assert.Equal((z, waypoint, moving), (npc.transform.position.z, npc._currentWaypoint, npc._animator.GetBool("IsMoving")));
		}

		// Each Step is one 0.5 s frame: two waiting frames (1 s), then 4 units/s covers the 2
		// units to the next waypoint in one frame. After the last waypoint the index returns to 0
		// and the NPC stays at z 4, even after 3 more seconds.
		Step(0f, 0, false);
		Step(0f, 0, false);
		Step(2f, 0, true);
		Step(2f, 1, false);
		Step(2f, 1, false);
		Step(4f, 1, true);
		Step(4f, 0, false);
		Host.RunFrames(3f, 0.5f);
		Step(4f, 0, false);
	}

	[Fact]
	public void ShopkeepListing_MergesBuybacksAndListsGearAndConsumables()
	{
		var npc = Npc();
		Host.RunFrame(0.5f);
		_shop._maximumBuybacks = 2;
		_shop._shopkeepList["g1"] = Entry("g_sword", ShopkeepType.GearShopkeep);
		_shop._shopkeepList["c1"] = Entry("c_potion", ShopkeepType.ConsumableShopkeep);
		npc._syncBuybackItems.Add("a", new ShopkeepItemStruct { cardUID = "c_potion", itemType = "Potion", boughtForXAmount = 30 });
		npc._syncBuybackItems.Add("b", new ShopkeepItemStruct { cardUID = "g_axe", itemType = "Axe", boughtForXAmount = 50 });

		npc.Init_ShopkeepListing(_shop);

		// With a maximum of two buybacks, the test expects them under keys "1" and "11". Their
		// item types become card UIDs and their bought prices become gold prices, and only the
		// later one is marked lastBuyback.
		var first = _shop._shopkeepList["1"];
		var last = _shop._shopkeepList["11"];
		Assert.Equal(("Potion", 30, 1, false), (first.cardUID, first.customGoldPrice, first.quantityPurchasable, first.lastBuyback));
		Assert.Equal(("Axe", 50, 1, true), (last.cardUID, last.customGoldPrice, last.quantityPurchasable, last.lastBuyback));
		Assert.Equal(new[] { "1", "11", "c1", "g1" }, npc._vendorItems.Keys.OrderBy(x => x));
	}

	[Fact]
	public void BuybackChange_DestroysOwnedNpcFourSecondsLater()
	{
		var npc = Npc(owned: true);
		Host.RunFrame(0.5f);

		npc._syncBuybackItems.Add("a", Entry("c_potion", ShopkeepType.ConsumableShopkeep));

		// Seven 0.5 s frames reach 3.5 s and the NPC still lives. The eighth frame reaches 4 s and
		// it is gone at once.
		Host.RunFrames(3.5f, 0.5f);
		Assert.True(npc);
		Host.RunFrame(0.5f);
		Assert.False(npc);
	}

	[Fact]
	public void CrossFade_FadesOncePerNewName()
	{
		var npc = Npc();
		npc.Local_CrossFade_Anim("Wave", 0.2f, 0);
		Assert.Equal("Wave", npc._animator.stateName);

		npc._animator.Play("Other");
		// Repeating the last requested name does nothing, even though the animator now plays
		// another state. Only a new name fades.
		npc.Local_CrossFade_Anim("Wave", 0.2f, 0);
		Assert.Equal("Other", npc._animator.stateName);
		npc.Local_CrossFade_Anim("Idle", 0.2f, 0);
		Assert.Equal("Idle", npc._animator.stateName);
	}

	[Fact]
	public void ShopkeepListing_DropsMismatchedHiddenBoughtOutCategorisedAndUidLessEntries()
	{
		var npc = Npc();
		var gear = Entry("g_sword", ShopkeepType.GearShopkeep);
		_shop._seperateBuybackAndConsumables = true;
		_shop._shopkeepList["gear"] = gear;
		_shop._shopkeepList["consumable"] = Entry("c_potion", ShopkeepType.ConsumableShopkeep);
		_shop._shopkeepList["gearAsConsumable"] = Entry("g_sword", ShopkeepType.ConsumableShopkeep);
		_shop._shopkeepList["consumableAsGear"] = Entry("c_potion", ShopkeepType.GearShopkeep);
		// Each variant is a with-copy of the kept gear entry that changes one field, so each drop
		// comes from that field alone.
		_shop._shopkeepList["hidden"] = gear with { hiddenEntry = true };
		_shop._shopkeepList["boughtOut"] = gear with { boughtOut = true };
		_shop._shopkeepList["categorised"] = gear with { shopkeepCategory = "Weapons" };
		_shop._shopkeepList["uidLess"] = gear with { cardUID = " " };

		npc.Init_ShopkeepListing(_shop);

		Assert.Equal(new[] { "consumable", "gear" }, npc._vendorItems.Keys.OrderBy(x => x));
	}

	[Fact]
	public void DelayedRefreshListing_StartsCountdownOnlyOnce()
	{
		var fresh = Npc();
		var listed = Npc();
		listed.Init_ShopkeepListing(_shop);

		// The NPC that was never given a listing is expected to be destroyed within 5 s, while the
		// listed one survives.
		fresh.Init_DelayedRefreshListing();
		listed.Init_DelayedRefreshListing();
		Host.RunFrames(5f, 0.5f);

		Assert.False(fresh);
		Assert.True(listed);
	}

	[Fact]
	public void ShopResetTimer_FiresOnlyForOwnerOnceBufferReached()
	{
		var owned = Npc(owned: true);
		var other = Npc();
		owned._setShopKeepResetBuffer = other._setShopKeepResetBuffer = 2f;
		owned._setShopKeepResetTimer = other._setShopKeepResetTimer = 60;
		owned._shopkeepResetTimer = other._shopkeepResetTimer = 1;

		// Three frames (1.5 s) stay under the 2 s buffer, so the timer stays 1. Two more frames
		// make 2.5 s; then only the owned NPC resets to 60 and is destroyed within the next 4 s.
		Host.RunFrames(1.5f, 0.5f);
		owned.Init_ShopResetTimer();
		Assert.Equal(1, owned._shopkeepResetTimer);

		Host.RunFrames(1f, 0.5f);
		owned.Init_ShopResetTimer();
		other.Init_ShopResetTimer();
		Assert.Equal((60, 1), (owned._shopkeepResetTimer, other._shopkeepResetTimer));
		Host.RunFrames(4f, 0.5f);
		Assert.False(owned);
		Assert.True(other);
	}
}
