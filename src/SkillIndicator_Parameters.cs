/*
 * Asset type with no fields of its own; the mouse indicator holds one.
 */
using UnityEngine;

public class SkillIndicator_Parameters : ScriptableObject
{
}
