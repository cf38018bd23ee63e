/// <summary>
/// Contract for listeners that receive a game entity and an int owner value.
/// </summary>
public interface ICardOwnerListener {
	void OnCardOwner(GameEntity entity, int value);
}
