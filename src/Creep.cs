/*
 * A component type with no data or behaviour of its own.
 */
using UnityEngine;

public class Creep : MonoBehaviour
{
}
