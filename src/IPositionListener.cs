/// <summary>
/// Contract for listeners that receive a game entity and its IntVector2 position.
/// </summary>
public interface IPositionListener
{
	void OnPosition (GameEntity entity, IntVector2 value);
}
