using Mirror;
using UnityEngine.Events;

public class RunTimeCreepEvents : NetworkBehaviour
{
	public MapInstance _mapInstance;
	public UnityEvent _onBeginIteration = new UnityEvent();
	public bool _hasIterated;

	[ServerCallback]
	public void Server_BeginIteration(MapInstance _map)
	{
		// Only this map's events run, and only the first time.
		if (_map != _mapInstance || _hasIterated)
			return;

		_hasIterated = true;
		_onBeginIteration.Invoke();
	}
}
