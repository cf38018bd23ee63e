/// <summary>
/// Contract for listeners that receive a game entity and an int value.
/// </summary>
public interface IGameSetListener {
	void OnGameSet(GameEntity entity, int value);
}
