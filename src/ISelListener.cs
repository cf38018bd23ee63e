/// <summary>
/// Contract for listeners that receive only a game entity through OnSel.
/// </summary>
public interface ISelListener
{
	void OnSel(GameEntity entity);
}
