/// <summary>
/// Contract for listeners that receive a game entity through OnDestroyed.
/// </summary>
public interface IDestroyedListener {
	void OnDestroyed(GameEntity entity);
}
