/*
 * A trigger pad that, once enough time has passed since it began updating, replaces the velocity
 * of any Player or Creep rigidbody touching it with an upward push plus a push along that body's
 * forward; _onlyWorkMidAir limits this to bodies already moving vertically.
 */
using UnityEngine;

public class PlayerJumpCollider : MonoBehaviour
{
    [SerializeField]
    public float _upwardsForce;
    [SerializeField]
    public float _forwardForce;
    [SerializeField]
    public float _gravityMod;
    [SerializeField]
    public bool _onlyWorkMidAir;
    [SerializeField]
    public float _colliderBufferTime;

    public float _currentBuffer;

    /// <summary>
    /// The buffer is never reset, so after the first _colliderBufferTime seconds the pad stays
    /// armed for good.
    /// </summary>
    public void Update()
    {
        // The buffer fills with time, so the pad works once it reaches the buffer time.
        _currentBuffer += 1f * Time.smoothDeltaTime;
    }

    public void OnTriggerStay(Collider other)
    {
        if(_currentBuffer >= _colliderBufferTime)
        {
            if(other.transform.GetComponent<Player>() || other.transform.GetComponent<Creep>())
            {
                Rigidbody _rb = other.GetComponent<Rigidbody>();

                if (_rb)
                {
                    if (_onlyWorkMidAir == false)
                    {
                        _rb.velocity = Vector3.up * _upwardsForce + _rb.transform.forward * _forwardForce;
                    }
                    else
                    {
                        // Any nonzero vertical speed counts as mid-air, whether rising or falling.
                        if (_rb.velocity.y != 0)
                        {
                            _rb.velocity = Vector3.up * _upwardsForce + _rb.transform.forward * _forwardForce;
                        }
                    }
                }
            }
        }
    }
}
