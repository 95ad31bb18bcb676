/// <summary>
/// A marker interface; it declares no members, so implementing it requires nothing.
/// </summary>
public interface IInteractable
{
}
