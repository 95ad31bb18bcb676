/*
 * Runs a networked friendly NPC: each frame it can weight animator layer 1 toward the synced
 * interacting player, walks a waypoint route on the server, and grows a shop reset buffer.
 * Init_ShopkeepListing merges synced buyback entries into a shopkeep listing and sorts the visible
 * ones into _vendorItems as gear or consumable. Init_ShopResetTimer, Init_DelayedRefreshListing
 * and any buyback sync change start Reset_ListingAfterClear, which waits four seconds and destroys
 * this object, through the network server when owned. Crossfades skip a repeated animation name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;

public class NetNPC : NetworkBehaviour
{
	[SerializeField]
	public MapInstance _setMapInstance;

	[Header("Friendly NPC Behavior")]
	[SerializeField]
	public string _npcName;
	[SerializeField]
	public NameTagElement _nameTagElement;

	[Space]
	[SerializeField]
	public DynamicBone[] _jiggleBones;

	public Animator _animator;
	public string _lastAnimName;

	[Header("Navigation")]
	[SerializeField]
	public float _moveSpeed;
	[SerializeField]
	public bool _stopNavigation;
	[SerializeField]
	public FriendlyNPCNavigationPoint[] _navigationWaypoints;
	[SerializeField]
	public bool _hasNavigation;

	[SyncVar]
	public int _currentWaypoint;
	[SyncVar]
	public bool _isMoving;

	/// <summary>
	/// Seconds left to wait at a reached point; if it starts at 0, the first wait ends at once.
	/// </summary>
	public float _bufferBetweenPoints;

	[Header("Peer Interaction")]
	public Player _localPlayerInteraction;
	[SyncVar]
	public Player _netSyncPlayerInteraction;
	[SerializeField]
	public bool _lookAtInteractedPeer;

	[Header("Shopkeep Parameters")]
	[SyncVar]
	public int _shopkeepResetTimer;

	[SerializeField]
	public int _setShopKeepResetTimer;

	[SerializeField]
	public float _setShopKeepResetBuffer;


	[Space]
	public int _gearItems;
	public int _consumableItems;
	public int _tradeItems;
	public int _buybackItems;

	public float _shopkeepResetTimerBuffer;
	public bool _initShopReset;
	public bool _initShopkeepListing;

	public readonly Dictionary<string, ShopkeepItemStruct> _vendorItems = new Dictionary<string, ShopkeepItemStruct>();
	public readonly SyncDictionary<string, ShopkeepItemStruct> _syncBuybackItems = new SyncDictionary<string, ShopkeepItemStruct>();


	public float _peerLookBuffer;
    public void Start()
    {
        // Registered in Start so every synced add, set or remove on the buyback dictionary reaches
        // OnShopkeepBuybackUpdated.
        _syncBuybackItems.Callback += OnShopkeepBuybackUpdated;
    }

    public void Update()
    {
		if (_lookAtInteractedPeer)
		{
			Handle_LookAtPeers();
		}

		if (this._hasNavigation && isServer)
		{
			Handle_Navigation();
		}

		Handle_ShopkeepRuntime();
	}

	public void Handle_LookAtPeers()
	{
        if (_netSyncPlayerInteraction != null)
        {
            _localPlayerInteraction = _netSyncPlayerInteraction;
            // While a player is synced, layer 1 stays at full weight and the buffer is refilled to
            // 10; once the player is cleared, it runs down for about 10 seconds before the layer
            // drops to 0.
            _animator.SetLayerWeight(1, 1);
            _peerLookBuffer = 10f;
        }
        else
		{ 
			 _peerLookBuffer -= 1f * Time.smoothDeltaTime;
		}

		if(_peerLookBuffer <= 0)
		{
        	_animator.SetLayerWeight(1, 0);
		}
	}

	public void Init_ShopResetTimer()
	{
		// Runs its body at most once. The buffer only grows while _shopkeepResetTimer is above
		// zero, so this passes only if that timer was already positive or _setShopKeepResetBuffer
		// is 0 or less.
		if (_shopkeepResetTimerBuffer >= _setShopKeepResetBuffer && isOwned && _initShopReset == false)
		{
			_initShopReset = true;
			_shopkeepResetTimer = _setShopKeepResetTimer;

			StartCoroutine(Reset_ListingAfterClear());
		}
	}

	public void OnShopkeepBuybackUpdated(SyncIDictionary<string, ShopkeepItemStruct>.Operation _op, string _key, ShopkeepItemStruct _shopStruct)
	{
		// Cancels any pending countdown on this object, so each buyback change restarts the full
		// four-second wait rather than stacking a second one.
		StopAllCoroutines();
		StartCoroutine(Reset_ListingAfterClear());

		Debug.Log($"Buyback item key is {_key}, has card UID of {_shopStruct.cardUID}, was purchased by {_shopStruct.playerPurchasedBy}, and has a total of {_shopStruct.boughtForXAmount} gold.");
	}

	public void Init_DelayedRefreshListing()
	{
		if (!_initShopkeepListing)
		{
			_initShopkeepListing = true;

			StartCoroutine(Reset_ListingAfterClear());
		}
	}

	public IEnumerator Reset_ListingAfterClear()
	{
		yield return Networking_Plugin._current.WaitForSecs(4);

		if(this.isOwned)
		{
			Debug.LogError("You are the owner and are being destroyed.");
			NetworkServer.Destroy(this.gameObject);
		}
		else
		{
			Debug.LogError("You are not the owner and are being destroyed." + isServer + " is server, " + isClient + " is client," + isClientOnly + "is client owner" + " owner: " + this.netIdentity.isOwned + " owned by " + this.netIdentity.connectionToClient);
			Destroy(this.gameObject);
		}
	}

	public void Handle_ShopkeepRuntime()
	{
		if(_shopkeepResetTimer > 0)
		{
			_shopkeepResetTimerBuffer += 1f * Time.smoothDeltaTime;
		}
	}

	public void Init_ShopkeepListing(ScriptableShopkeep _scriptShopkeep)
	{
		_initShopkeepListing = true;

		var setShopItems = _scriptShopkeep._shopkeepList;

		if (_syncBuybackItems.Count > 0)
		{
			int _buybackItemIter = 0;

			foreach (var kvp in _syncBuybackItems)
			{	
				string _indexID;

				// Keys are "1" for the first entry, then "1" plus the count: 1 gives "11", 2 gives
				// "12", 10 gives "110"; each overwrites any listing entry already under that key.
				if (_buybackItemIter == 0)
					_indexID = "1";
				else
					_indexID = $"1{_buybackItemIter}";

				var _shopStruct = new ShopkeepItemStruct();
				_shopStruct.quantityPurchasable = 999;

				var _type = kvp.Value.itemType;

				if (_scriptShopkeep._buybackItemPool.Contains(_type) == false && _type != "")
				{
					_scriptShopkeep._buybackItemPool.Add(_type);
				}

				// With separation on, consumable cards go to the consumable shop and the rest go
				// to gear; with it off, every buyback is listed as consumable.
				if (_scriptShopkeep._seperateBuybackAndConsumables)
				{
					if (CardLookupDatabase._current.Return_ConsumableType(kvp.Value.cardUID))
					{
						_shopStruct.shopkeepType = ShopkeepType.ConsumableShopkeep;
					}
					else
					{
						_shopStruct.shopkeepType = ShopkeepType.GearShopkeep;
					}
				}
				else
				{
					_shopStruct.shopkeepType = ShopkeepType.ConsumableShopkeep;
				}

				// The listed card UID comes from the stored itemType, and the 999 set above is
				// replaced by a single purchasable unit.
				_shopStruct.cardUID = _type;
				_shopStruct.quantityPurchasable = 1;

				_shopStruct.refreshableStock = false;
				_shopStruct.useBaseGoldPrice = false;
				_shopStruct.useBaseShardPrice = false;

				_shopStruct.customGoldPrice = kvp.Value.boughtForXAmount;

				_shopStruct.buyBacksBehaveDifferently = true;
				
				// Set Last Buyback for Infinity Time Decay
				if(_buybackItemIter >= _scriptShopkeep._maximumBuybacks - 1)
				{
					_shopStruct.lastBuyback = true;
				}


				setShopItems[_indexID] = _shopStruct;

				_buybackItemIter += 1;
			}
		}


		foreach (var kvp in setShopItems
			.Where
			(
				(result) => string.IsNullOrWhiteSpace(result.Value.shopkeepCategory) &&
					result.Value.customGoldPrice > 0
			))
		{
			Debug.Log($"The key is: {kvp.Key}, and value of {kvp.Value.customGoldPrice}");
		}
		

		foreach (var kvp in setShopItems)
		{
			if(
				(kvp.Value.shopkeepType == ShopkeepType.ConsumableShopkeep ||kvp.Value.shopkeepType == ShopkeepType.GearShopkeep ) && 
				kvp.Value.hiddenEntry == false && string.IsNullOrWhiteSpace(kvp.Value.cardUID) == false && 
				kvp.Value.boughtOut == false && string.IsNullOrWhiteSpace(kvp.Value.shopkeepCategory) 
			)
			{
				// With separation on, an entry whose card kind disagrees with its shop type is
				// skipped, for example a consumable card listed under GearShopkeep.
				if (_scriptShopkeep._seperateBuybackAndConsumables)
				{
					if (CardLookupDatabase._current.Return_ConsumableType(kvp.Value.cardUID))
					{
						if (kvp.Value.shopkeepType == ShopkeepType.GearShopkeep)
						{
							continue;
						}
					}
					else
					{
						if (kvp.Value.shopkeepType == ShopkeepType.ConsumableShopkeep)
						{
							continue;
						}
					}
				}

				if (kvp.Value.shopkeepType == ShopkeepType.GearShopkeep)
				{
					// The counters rise for every matching entry, even one already in
					// _vendorItems, and are not reset, so calling this again adds to them.
					_gearItems += 1;

					// ContainsValue scans all stored values, so an entry equal to one already
					// stored under another key is not added again.
					if (_vendorItems.ContainsValue(kvp.Value) == false)
					{
						 _vendorItems[kvp.Key] = kvp.Value;
					}
				}
				else if (kvp.Value.shopkeepType == ShopkeepType.ConsumableShopkeep)
				{
					_consumableItems += 1;

					if (_vendorItems.ContainsValue(kvp.Value) == false)
					{
						_vendorItems[kvp.Key] = kvp.Value;
					}
				}


			}
		}
	}

	/// <summary>
	/// Comparing against _lastAnimName keeps a repeated request from restarting a fade already
	/// under way; the layer is not part of that check.
	/// </summary>
	public void Local_CrossFade_Anim(string _animName, float _smoothTime, int _layer)
	{
		// If the last animation is not the current animation..
		if(_lastAnimName != _animName)
		{
			// .. cross fade into the animation on the set layer
			_animator.CrossFadeInFixedTime(_animName, _smoothTime, _layer);

			// .. set the string name of the last animation
			_lastAnimName = _animName;
		}
	}

	[ClientRpc]
	public void Rpc_CrossFade_Anim(string _animName, float _smoothTime, int _layer)
	{
		this.Local_CrossFade_Anim(_animName, _smoothTime, _layer);
	}

	[ServerCallback]
	public void Handle_Navigation()
	{
		// If the waypoint is not outside the bounds of the waypoint list..
		if(_currentWaypoint < _navigationWaypoints.Length)
		{
			// .. check the waypoint distance.
			FriendlyNPCNavigationPoint _waypoint = _navigationWaypoints[_currentWaypoint];

			// If the waypoint we're currently on is not null..
			if(_waypoint != null)
			{
				// .. if we are within the waypoint's navigation distance..
				if(Vector3.Distance(transform.position, _waypoint.transform.position) < _waypoint._navigationDistance)
				{
					// .. we've arrived, so wait before moving on.
					_isMoving = false;

					//.. and the current waypoint is not the last one..
					if(_currentWaypoint != (_navigationWaypoints.Length - 1))
					{
						// .. increment our waypoint.
						_currentWaypoint += 1;
					}
					// otherwise..
					else
					{
						// .. set the current waypoint back to zero.
						_currentWaypoint = 0;
						
						// .. and stop navigation.
						_stopNavigation = true;
					}
				}

				// If we're waiting between points..
				if(_isMoving == false)
				{
					// After the last waypoint, _stopNavigation is set and nothing here clears it,
					// so the NPC stays idle with the index back at 0.
					if(_stopNavigation == false)
					{
						_bufferBetweenPoints -= 1f * Time.smoothDeltaTime;

						if(_bufferBetweenPoints <= 0)
						{
							// The index already points at the next waypoint, so the wait on
							// reaching it uses that waypoint's _bufferTimeOnArrival, loaded here
							// as the NPC leaves.
							_bufferBetweenPoints = _waypoint._bufferTimeOnArrival;
							_isMoving = true;
						}
					}
					
					_animator.SetBool("IsMoving", false);
					return;
				}

				// .. move towards the waypoint and animate the character.
				transform.position = Vector3.MoveTowards(transform.position, _waypoint.transform.position, _moveSpeed * Time.smoothDeltaTime);
				_animator.SetBool("IsMoving", true);
			}
		}
		else
		{
			// .. set the current waypoint back to zero.
			_currentWaypoint = 0;
		}
	}
}
