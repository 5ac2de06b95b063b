/// <summary>
/// Holder of the player's callbacks; Player keeps one for the subscription.
/// </summary>
public class UserDelegate
{
}
