/// <summary>
/// Contract for listeners that receive a game entity and an int value.
/// </summary>
public interface IID1Listener {
	void OnID1(GameEntity entity, int value);
}
