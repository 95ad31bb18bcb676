/*
 * Discount card with a use count; each Command_UseCard spends one until none are left.
 */
using Mirror;

public class PlayerDiscount : NetworkBehaviour
{
	public int _cardUses;

	[Command]
	public void Command_UseCard(NetworkIdentity _user, NetworkIdentity _target)
	{
		if (_cardUses > 0)
			_cardUses -= 1;
	}
}
