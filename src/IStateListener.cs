/// <summary>
/// Contract for listeners that receive a game entity and an int state.
/// </summary>
public interface IStateListener
{
	void OnState (GameEntity entity, int value);
}
