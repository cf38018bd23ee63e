/// <summary>
/// Contract for listeners that receive a game entity and an int gear value.
/// </summary>
public interface IGearListener {
	void OnGear(GameEntity entity, int gear);
}
