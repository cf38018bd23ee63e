/// <summary>
/// Contract for listeners that receive only a game entity through OnUID.
/// </summary>
public interface IUIDListener {
	void OnUID(GameEntity entity);
}
