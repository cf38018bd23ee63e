/// <summary>
/// Contract for listeners that receive a game entity and an int state.
/// </summary>
public interface ICloseCardDispListener {
	void OnCloseCardDisp(GameEntity entity, int state);
}
