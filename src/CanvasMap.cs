/*
 * A component type that declares no fields or behaviour of its own.
 */
using UnityEngine;

public class CanvasMap : MonoBehaviour
{
}
