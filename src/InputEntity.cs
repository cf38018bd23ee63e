/// <summary>
/// Entity class of the Input context; it adds nothing to Entitas.Entity.
/// </summary>
public sealed class InputEntity : Entitas.Entity {
}
