/// <summary>
/// Contract for views that link themselves to an Entitas entity and its owning context.
/// </summary>
public interface IView
{
	void Link (Entitas.IEntity entity, Entitas.IContext context);
}
