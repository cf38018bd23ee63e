/// <summary>
/// Contract for listeners that receive a game entity and an int state.
/// </summary>
public interface IOpenCardDispListener {
	void OnOpenCardDisp(GameEntity entity, int state);
}
