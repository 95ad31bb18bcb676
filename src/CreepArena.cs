/*
 * Networked arena holding creep counts; Server_DeactivateArena hides its object, and
 * InstancePattern.Init_InitDisplay shows it again.
 */
using Mirror;

public class CreepArena : NetworkBehaviour
{
	public int _idleCreepCount;
	public int _setFormattedCreepCount;

	[ServerCallback]
	public void Server_DeactivateArena()
	{
		gameObject.SetActive(false);
	}
}
