using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Networked trigger zone. The server checks key, chance and counter conditions, then fires events,
/// starts cooldowns and counts uses.
/// </summary>
public class NetTrigger : NetworkBehaviour, IInteractable
{
    [Header("Trigger Events")]
    [SerializeField]
    public UnityEvent _OnTriggerEvent;
    [SerializeField]
    public UnityEvent _OffTriggerEvent;

    [Header("Trigger Runtime Conditions")]
    [SerializeField]
    public Collider _triggerCollider;

    [SerializeField]
    [Range(0.01f, 1f)]
    public float _chanceForTrigger = 0.01f;

    [SyncVar(hook = nameof(OnTriggerEnable))]
    public bool _triggerEnabled = true;

    [SyncVar]
    public bool _requireInteractionKey;
    [SerializeField]
    public bool _oneTimeOnly;
    [SerializeField]
    public bool _playerOnlyTrigger = true;

    public float _triggerBuffer;

    [Space]
    public NetworkIdentity _lastNetID;
    public bool _wasInteractedWith;

    [Header("Trigger Deactive Conditions")]
    public GameObject _deactiveVisualContainer;
    public AudioSource _activateTriggerAsrc;
    public ParticleSystem _activateTriggerEffect;

    [SyncVar]
    public bool _deactivateTrigger;

    [Header("Message")]
    public TriggerMessage _triggerMessage;

    [Header("Trigger Timer")]
    [SerializeField]
    [Range(0, 250)]
    public int _resetTimer;

    [SerializeField]
    [Range(0, 5)]
    public float _timeBeforeEventInvoke;

    [SerializeField]
    public bool _resetInvokeOnExit;

    public bool _timerBuffer;

    [Header("Trigger Counter")]
    [SerializeField]
    public int _maxCounter;
    [SerializeField]
    public bool _resetCounterAtMax;

    public int _currentCounter;

    [Header("Dungeon Key Trigger")]
    public bool _requireDungeonKey;


    // Returns the current counter on the trigger
    public int CurrentCounter
    {
        get => _currentCounter;
        set => _currentCounter = value;
    }

    /// <summary>
    /// Editor-time only: it finds a collider on this object and forces it to trigger mode, or logs
    /// an error if no collider exists here or in children.
    /// </summary>
    public override void OnValidate()
    {
        if(_triggerCollider == null)
        {
            _triggerCollider = this.GetComponent<Collider>();

            if (_triggerCollider)
            {
                _triggerCollider.isTrigger = true;
            }
            else
            {
                var IteratedChildren = transform.GetComponentsInChildren<Collider>();

                if (IteratedChildren.Length <= 0)
                {
                    Debug.LogError("You have a NetTrigger without a trigger collider present. Please ensure one is present.");
                }
            }
        }
    }

    public void Awake()
    {
        _triggerEnabled = true;

        // Assigns the counter on startup
        CurrentCounter = _maxCounter;
    }

    public void Update()
    {
    }

    [ServerCallback]
    public void Init_PickupItem(NetworkIdentity _netID)
    {
        Init_OnTriggerEvent(); 
    }

    public void Init_OnTriggerEvent()
    {
        _OnTriggerEvent.Invoke();
    }

    public void Init_OffTriggerEvent()
    {
        _OffTriggerEvent.Invoke();
    }

    public void OnTriggerEnable(bool _oldBool, bool _newBool)
    {
        _triggerEnabled = _newBool;
    }

    [ServerCallback]
    public void Init_EnableTrigger()
    {
        // Return if there are no events to invoke
        if (_OnTriggerEvent.GetPersistentEventCount() <= 0)
            return;

        _wasInteractedWith = false;
        _triggerEnabled = true;
    }

    [ServerCallback]
    public void Init_DisableTrigger()
    {
        if (_OnTriggerEvent.GetPersistentEventCount() <= 0)
            return;

        _deactivateTrigger = true;

        if(_triggerCollider)
        {
            _triggerCollider.enabled = false;
        }
    }

    public void Add_Counter()
    {
        // Adds one to the current counter
        CurrentCounter += 1;

        // If the new counter is on the upper bounds of the max counter number..
        if(CurrentCounter >= _maxCounter)
        {
            // .. and the counter is intended to reset at the max number, set the new counter number.
            if(_resetCounterAtMax == true)
            {
                CurrentCounter = 0;
            }
        }
    }

    [ServerCallback]
    public void OnTriggerStay(Collider other)
    {
        // If we're not working on a timer buffer..
        if (_timerBuffer == false)
        {
            // The Player is looked up on the collider's root, so colliders on child objects of a
            // player still count.
            if (other.transform.root.GetComponent<Player>() && _triggerEnabled)
            {
                Player _p = other.transform.root.GetComponent<Player>();

                // Notes: _requireDungeonKey would be for the other trigger events included in the NetTrigger such as locked chests that we want to make
                // a requisite to have the dungeon key to open instead of goldkey, etc

                if (_p.dungeonKeyCount <= 0 && _requireDungeonKey)
                {
                    return;
                }
                else
                {
					// Interaction-key triggers only record who is inside here; the event is fired
					// elsewhere.
					if (_requireInteractionKey == false)
					{
						// If we are doing chance, set the RNG
						float RNG = Random.Range(0f, 1f);

						// If the counter is gtr 0 or the chance beats the RNG..
						if (_currentCounter > 0 || _chanceForTrigger > RNG)
						{
							// ...if we're intending to use 1 kind of key, subtract it...
							if (_requireDungeonKey == true)
							{
								// Take away one packaged dungeon key.
								_p.dungeonKeyCount -= 1;

								// Inform client to update data.
								_p.Rpc_SyncPlayerData("");
							}

							// If we're not resetting the timer on exit..
							if(_resetInvokeOnExit == false)
							{
								// .. invoke the trigger event for any player, as this runs on the server.
								Init_OnTriggerEvent();
							}

							// If the reset timer is greater than 0..
							if (_resetTimer > 0)
							{
								// Set a buffer and start the timer.
								_triggerBuffer = 0f;

								// .. and start a coroutine for the timer.
								StartCoroutine(TriggerTimer(_resetTimer));
							}

							// Verify if the player was about to use a discount if they had an item equipped.
							if (_p._equippedItemsStruct.itemType == PlayerGearTypes.Discount || _p._equippedItemsStruct.cardName == "Guild Discount" || _p._equippedItemsStruct.cardName == "Guild Discount Premium")
							{
								// The cast gives null if the equipped item is not a
								// PlayerDiscount, even when the name matches.
								PlayerDiscount _itemDiscount = _p.Return_EquippedItem() as PlayerDiscount;

								// Use the card.
								_itemDiscount.Command_UseCard(netIdentity, netIdentity);
							}

							if (_playerOnlyTrigger == true)
							{
								// Dispatch active text
								var _uiMessage = _p.DispatchUIMessage();

								// Assign text
								string uiText = _triggerMessage._message;

								// Dispatch msg.
								_uiMessage.Call_Msg(uiText, _triggerMessage._msgDuration, Networking_Plugin.AlertMessageType.Loot);
							}

							// If we're restricted to one time only..
							if (_oneTimeOnly)
							{
								// ..and the trigger container is not null..
								if (_deactiveVisualContainer)
								{
									// ..set the object to false.
									_deactiveVisualContainer.SetActive(false);
								}

								Debug.Log("Disabled trigger");

								Init_DisableTrigger();
							}

							// If we have anything for the counter..
							if (_maxCounter > 0)
							{
								// Add one to the counter.
								Add_Counter();
							}
						}
					}
					else
					{
						// Set the last read net ID.
						_lastNetID = other.transform.root.GetComponent<Player>().netIdentity;

						// We've interacted with this trigger.
						_wasInteractedWith = true;
					}
				}
            }
        }
    }

	[ServerCallback]
	public void OnTriggerExit(Collider other)
	{
		// Stops all coroutines, including a running TriggerTimer, and enables the trigger again.
		if (_resetInvokeOnExit == true)
			Reset_TimerBuffer();
	}

	[ServerCallback]
	public void Reset_TimerBuffer()
	{
		_timerBuffer = false;
		StopAllCoroutines();
		_triggerEnabled = true;
	}

	[ServerCallback]
	public void Disable_Trigger()
	{
		if (_triggerEnabled == false)
		{
			_deactivateTrigger = true;

			if (_activateTriggerEffect)
				_activateTriggerEffect.Stop();
		}
	}

	[ServerCallback]
	public IEnumerator TriggerTimer(int _timer)
    {
        // If we have no visual on this object, we consider the collider containing it the visual.
        if (_deactiveVisualContainer == null)
            _deactiveVisualContainer = this.gameObject;

        // and the event after this timer is on infinite time for a boss door for example..
        if(_timer <= -1)
        {
            // .. set a specific diabled visual.
            _deactiveVisualContainer.SetActive(false);

            yield break;
        }

        // Beginning of timer, disable the trigger.
        _triggerEnabled = false;

		// .. and toggle the timer to true.
		_timerBuffer = true;

        // .. and disable the visual object
        _deactiveVisualContainer.SetActive(false);

        // Wait for duration specified by designer.
       yield return Networking_Plugin._current.WaitForSecs(_timer);

        // Initiate the local event again, sync.. 
        Init_EnableTrigger();

        // .. disable the timer buffer toggle..
        _timerBuffer = false;

        // If our runtime is still disabled..
        if(_triggerEnabled == false)
        {
            // .. set it back to true.
            _triggerEnabled = true;
        }
    }

    [ServerCallback]
    public void Init_SendTriggerMessage()
    {
    }
}
