/*
 * Tests for a networked trigger component and a jump pad. Each test builds its objects in code,
 * sets inspector fields, then calls OnTriggerStay, OnTriggerExit or the control methods directly.
 * It moves time forward with Host.RunFrames and asserts on the resulting fields, velocities and
 * listener count. _fired is the state the trigger's event listener shares with the assertions.
 */
using System;
using Mirror;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TriggerTests
{
	/// <summary>
	/// Counts calls to the listener that Trigger adds to _OnTriggerEvent. xUnit builds a fresh
	/// instance for each test, so it starts at zero in every test.
	/// </summary>
	int _fired;

	/// <summary>
	/// Runs before every test and clears the scene, so objects left by an earlier test are not
	/// picked up.
	/// </summary>
	public TriggerTests() => Host.UnloadScene();

	// Unity sets the inspector fields before Awake; the stand-in's AddComponent runs Awake first, so it runs again.
	NetTrigger Trigger(Action<NetTrigger> inspector, bool listener = true)
	{
		// Created before the trigger so it already exists when Awake runs below.
		new GameObject("Network").AddComponent<Networking_Plugin>();
		var go = new GameObject("Trigger");
		var trigger = go.AddComponent<NetTrigger>();
		trigger._triggerCollider = go.AddComponent<Collider>();
		trigger._triggerCollider.isTrigger = true;
		trigger._OnTriggerEvent = new UnityEvent();
		trigger._OffTriggerEvent = new UnityEvent();
		if (listener)
			trigger._OnTriggerEvent.AddListener(() => _fired++);
		// Fields are set after the defaults above but before the explicit Awake, so Awake sees the
		// configured values.
		inspector(trigger);
		trigger.Awake();
		return trigger;
	}

	/// <summary>
	/// Builds an owned player with a UI message component, a rigidbody and a collider, which are
	/// the parts the assertions read.
	/// </summary>
	static Player Player()
	{
		var go = new GameObject("Player");
		go.AddComponent<NetworkIdentity>().isOwned = true;
		go.AddComponent<PlayerUIMessage>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		return go.AddComponent<Player>();
	}

	[Fact]
	public void Stay_OwnedPlayer_FiresEventShowsLootAndReenablesAfterResetTimer()
	{
		var visual = new GameObject("Visual");
		var trigger = Trigger(t =>
		{
			t._maxCounter = 2;
			t._resetTimer = 3;
			t._deactiveVisualContainer = visual;
			t._triggerMessage = new TriggerMessage { _message = "Found gold", _msgDuration = 5f };
		});
		var player = Player();

		// With _maxCounter 2, the event fires once over these two stays, and the trigger is then
		// disabled until the 3 second reset timer runs out.
		trigger.OnTriggerStay(player.GetComponent<Collider>());
		trigger.OnTriggerStay(player.GetComponent<Collider>());

		Assert.Equal(1, _fired);
		Assert.Equal("Found gold", player.DispatchUIMessage()._currentMessage);
		Assert.False(visual.activeSelf);
		Assert.False(trigger._triggerEnabled);
		// 2.9 s is still under the 3 s timer; the next 0.1 s reaches it, which re-enables the
		// trigger and clears _timerBuffer.
		Host.RunFrames(2.9f);
		Assert.False(trigger._triggerEnabled);
		Host.RunFrame(0.1f);
		Assert.True(trigger._triggerEnabled);
		Assert.False(trigger._timerBuffer);
	}

	[Fact]
	public void Stay_InteractionKey_RecordsPlayerWithoutFiring()
	{
		var trigger = Trigger(t => { t._maxCounter = 1; t._requireInteractionKey = true; });
		var player = Player();

		// With the interaction key required, a stay only records the player's identity and marks
		// the interaction.
		trigger.OnTriggerStay(player.GetComponent<Collider>());

		Assert.Equal(0, _fired);
		Assert.Same(player.netIdentity, trigger._lastNetID);
		Assert.True(trigger._wasInteractedWith);
	}

	[Fact]
	public void ControlCalls_DisableEnableAndCounterReset()
	{
		var trigger = Trigger(t => { t._maxCounter = 2; t._resetCounterAtMax = true; }, listener: false);

		// With no listener attached, the first call leaves the collider enabled; once a listener
		// is added, the same call disables it.
		trigger.Init_DisableTrigger();
		Assert.True(trigger._triggerCollider.enabled);
		trigger._OnTriggerEvent.AddListener(() => { });
		trigger.Init_DisableTrigger();
		Assert.False(trigger._triggerCollider.enabled);
		Assert.True(trigger._deactivateTrigger);

		trigger._triggerEnabled = false;
		trigger._wasInteractedWith = true;
		trigger.Init_EnableTrigger();
		Assert.True(trigger._triggerEnabled);
		Assert.False(trigger._wasInteractedWith);

		// With _maxCounter 2 and _resetCounterAtMax set, one Add_Counter call is expected to leave
		// CurrentCounter at 0.
		trigger.Add_Counter();
		Assert.Equal(0, trigger.CurrentCounter);
	}

	[Fact]
	public void JumpPad_SetsPlayerAndCreepVelocityUpAndForward()
	{
		var pad = new GameObject("Pad").AddComponent<PlayerJumpCollider>();
		pad._upwardsForce = 10f;
		pad._forwardForce = 5f;
		var player = Player();
		player.transform.forward = new Vector3(1f, 0f, 0f);
		var creep = new GameObject("Creep");
		creep.AddComponent<Creep>();
		creep.AddComponent<Rigidbody>();

		// Player forward (1,0,0) gives 5·(1,0,0) + (0,10,0) = (5,10,0). The creep keeps the
		// default forward (0,0,1), which gives (0,10,5).
		pad.OnTriggerStay(player.GetComponent<Collider>());
		pad.OnTriggerStay(creep.AddComponent<Collider>());

		Assert.Equal(new Vector3(5f, 10f, 0f), player.GetComponent<Rigidbody>().velocity);
		Assert.Equal(new Vector3(0f, 10f, 5f), creep.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void Stay_DungeonKeyAndDiscountCard_SpendOnlyWhatIsHeld()
	{
		var trigger = Trigger(t => { t._maxCounter = 1; t._requireDungeonKey = true; });
		var player = Player();
		var card = player.gameObject.AddComponent<PlayerDiscount>();
		card._cardUses = 3;
		player._equippedItem = card;
		var collider = player.GetComponent<Collider>();
		// A remote client's player: the server fires the event for it too.
		player.netIdentity.isOwned = false;

		// With no keys held, the counter still advances to 1 but the event does not fire.
		trigger.OnTriggerStay(collider);
		Assert.Equal(0, _fired);
		Assert.Equal(1, trigger._currentCounter);

		player.dungeonKeyCount = 2;
		trigger.OnTriggerStay(collider);
		Assert.Equal(1, _fired);
		Assert.Equal(1, player.dungeonKeyCount);
		Assert.Equal(3, card._cardUses);

		// Only once the equipped item type is Discount does a stay spend a card use along with the
		// key: keys go 1→0 and uses 3→2.
		player._equippedItemsStruct.itemType = PlayerGearTypes.Discount;
		trigger.OnTriggerStay(collider);
		Assert.Equal(0, player.dungeonKeyCount);
		Assert.Equal(2, card._cardUses);
	}

	[Fact]
	public void Stay_FullChanceOneTimeOnly_FiresHidesVisualAndDisablesTrigger()
	{
		var visual = new GameObject("Visual");
		var trigger = Trigger(t => { t._chanceForTrigger = 1f; t._oneTimeOnly = true; t._deactiveVisualContainer = visual; });

		// With _chanceForTrigger at 1, the first stay fires, and _oneTimeOnly then hides the
		// visual and disables the collider.
		trigger.OnTriggerStay(Player().GetComponent<Collider>());

		Assert.Equal(1, _fired);
		Assert.False(visual.activeSelf);
		Assert.False(trigger._triggerCollider.enabled);
		Assert.True(trigger._deactivateTrigger);
	}

	[Fact]
	public void Exit_ResetInvokeOnExit_StopsTimerAndEnablesTrigger()
	{
		var trigger = Trigger(t => { t._maxCounter = 1; t._resetTimer = 2; t._resetInvokeOnExit = true; });
		var collider = Player().GetComponent<Collider>();

		trigger.OnTriggerStay(collider);
		Assert.True(trigger._timerBuffer);
		// Leaving with _resetInvokeOnExit set clears the pending timer, so after 3 s (past the 2 s
		// timer) the trigger is enabled and has not fired.
		trigger.OnTriggerExit(collider);
		Host.RunFrames(3f);

		Assert.Equal(0, _fired);
		Assert.False(trigger._timerBuffer);
		Assert.True(trigger._triggerEnabled);
	}

	[Fact]
	public void JumpPad_BufferedMidAirOnly_SkipsRestingBodyAndOtherObjects()
	{
		var pad = new GameObject("Pad").AddComponent<PlayerJumpCollider>();
		pad._upwardsForce = 10f;
		pad._onlyWorkMidAir = true;
		pad._colliderBufferTime = 0.5f;
		var resting = Player().GetComponent<Rigidbody>();
		var falling = Player().GetComponent<Rigidbody>();
		falling.velocity = new Vector3(0f, -1f, 0f);
		var crate = new GameObject("Crate").AddComponent<Rigidbody>();
		crate.velocity = new Vector3(0f, -1f, 0f);

		// Within the 0.5 s buffer the falling body is left alone; it is launched only after that
		// time has passed.
		pad.OnTriggerStay(falling.GetComponent<Collider>());
		Assert.Equal(new Vector3(0f, -1f, 0f), falling.velocity);
		Host.RunFrames(0.5f);
		pad.OnTriggerStay(resting.GetComponent<Collider>());
		pad.OnTriggerStay(falling.GetComponent<Collider>());
		pad.OnTriggerStay(crate.gameObject.AddComponent<Collider>());

		// The resting body is skipped because of _onlyWorkMidAir. The falling body's velocity
		// becomes (0,10,0) since _forwardForce is 0. The crate has neither Player nor Creep, so it
		// keeps its velocity.
		Assert.Equal(Vector3.zero, resting.velocity);
		Assert.Equal(new Vector3(0f, 10f, 0f), falling.velocity);
		Assert.Equal(new Vector3(0f, -1f, 0f), crate.velocity);
	}
}
