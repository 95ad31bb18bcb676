// Plain stand-in for the DynamicBone bone-physics asset: the game only names its type.
using UnityEngine;

public class DynamicBone : MonoBehaviour { }
