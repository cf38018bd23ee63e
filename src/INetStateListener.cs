/// <summary>
/// Contract for listeners that receive a game entity and an int network state.
/// </summary>
public interface INetStateListener
{
	void OnNetState (GameEntity entity, int value);
}
