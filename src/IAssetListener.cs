/// <summary>
/// Contract for listeners that receive a game entity and a string value.
/// </summary>
public interface IAssetListener {
	void OnAsset(GameEntity entity, string value);
}
