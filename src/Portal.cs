using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene portal. The visuals are driven on the client by open, solo and quest state, and the server
/// relays interactions through a Player RPC.
/// </summary>
public class Portal : NetworkBehaviour
{
    [Header("Portal Parameters")]
    public ScenePortalData _scenePortal;

    [SerializeField]
    public DialogTrigger _portalDialogTrigger;

    [Space]
    [SyncVar]
    public bool _netDisablePortal;

    public bool _isPortalOpen;
    public bool _disableIfSoloMode;

    [Header("Visual")]
    public GameObject _portalVisualContainer;
    public ParticleSystem _portalEffect;
    public AudioSource[] _aSrcCache;

    [Header("Quest Attunement")]
    public ScriptableQuest _scriptQuestOverride;
    public bool _openPortalIfQuestComplete;
    public bool _openPortalIfOnQuest;

    public override void OnValidate()
    {
        if (_scenePortal == null)
            Debug.LogError($"You have a null scene portal script on the game object {this.name}, please ensure it's set.");
    }

    [ServerCallback]
    public void Toggle_NetDisabler(bool _isTrue)
    {
        _netDisablePortal = _isTrue;
    }

    public void Awake()
    {
        _aSrcCache = this.GetComponentsInChildren<AudioSource>();
    }

    public virtual void Update()
    {
        Client_PortalRuntime();
    }

    [ClientCallback]
    public void Client_PortalRuntime()
    {
        // If the player, the portal visual and the portal effect is not null..
        if (FindObjectOfType<Player>() && _portalVisualContainer && _portalEffect)
        {
            // .. and the portal is closed or disabled in solo mode..
            if (_isPortalOpen == false || _disableIfSoloMode == true)
            {
                // .. disable the visual object.
                _portalVisualContainer.SetActive(false);

                // ..and stop the portal effect.
                _portalEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

                return;
            }

            // .. before enabling any portal indicator..
            int matchedQuests = 0;

            // Verify if our player has the right quests active, if that's requried..
            if (_openPortalIfQuestComplete == true || _openPortalIfOnQuest == true)
            {
                // .. and if we have any quests assigned..
                var _playerQuests = FindObjectOfType<Player>()._syncQuestList;

                // .. .. and we have been assigned a quest from this portal..
                if (_scriptQuestOverride)
                {
                    // Stops at the first matching quest; matchedQuests becomes 1 only for a
                    // matching name that meets an enabled condition.
                    foreach (var _setQuest in _playerQuests)
                    {
                        // .. and the quest is already active and not complete yet..
                        if (
                            _scriptQuestOverride.cardName == _setQuest.questName &&
                            (_openPortalIfQuestComplete == true && _setQuest.isComplete == true ||
                            _openPortalIfOnQuest == true && _setQuest.questStarted == true))
                            matchedQuests = 1;
                        else
                            continue;

                        // .. break;
                        break;
                    }

                    /// Case Switch to deal with the override.
                    switch (matchedQuests)
                    {
                        case 1:
                            _portalVisualContainer.SetActive(false);

                            // Stop the portal effect, and keep it hidden this frame.
                            _portalEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                            return;
                    }
                }
            }

            // ..and the portal is open..
            if (_isPortalOpen == true && !_disableIfSoloMode == true)
            {
                if (FindObjectOfType<Player>())
                    Handle_QuestOverrideConditions(FindObjectOfType<Player>());

                // .. enable the visual object.
                _portalVisualContainer.SetActive(true);

                // ..and toggle the portal effect component.
                if (_portalEffect.isStopped)
                    _portalEffect.Play();
            }            
        }
    }

    /// <summary>
    /// With a quest override set, a matching quest hides the portal and any other shows it.
    /// </summary>
    public void Handle_QuestOverrideConditions(Player _p)
    {
        // .. and if we have any quests assigned..
        var _playerQuests = _p._syncQuestList;

        // .. .. and we have been assigned a quest from this portal..
        if (_scriptQuestOverride)
        {
            var playerQuestForClearInstance = _playerQuests.FirstOrDefault(
                x => x.questName == _scriptQuestOverride.cardName && (_openPortalIfQuestComplete == true && x.isComplete == true ||
                _openPortalIfOnQuest == true && x.questStarted == true));

            if (playerQuestForClearInstance != null)
            {
                // .. disable the visual object.
                _portalVisualContainer.SetActive(false);

                // ..and toggle the portal effect component.
                // Only do this once if you can.
                _portalEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
            else
            {
                _portalVisualContainer.SetActive(true);

                // ..and toggle the portal effect component.
                // Only do this once if you can.
                if (_portalEffect.isStopped)
                    _portalEffect.Play();
            }
        }
    }

    [ServerCallback]
    public void Server_InteractPortal(NetworkIdentity _netID, ZoneDifficulty _setDifficulty)
    {
        // The RPC goes through whichever Player FindObjectOfType returns, not necessarily the one
        // with _netID.
        FindObjectOfType<Player>().Rpc_InitPortal(_scenePortal, _netID, true, _setDifficulty);
    }

    public virtual void OnDrawGizmos()
    {
    }
}
