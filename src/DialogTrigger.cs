/*
 * A component type that carries no fields or behaviour itself.
 */
using UnityEngine;

public class DialogTrigger : MonoBehaviour
{
}
