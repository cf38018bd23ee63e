/// <summary>
/// Deals a practice wall with CreateExercise, the dealing the Exercise button reaches: the state
/// CreateExercise reacts to is set and the system runs once, leaving the state at
/// GAME_STATE_EXERCISE for the dealer choice.
/// </summary>
public class DealCardService
{
    public void DealCard(GameContext context)
    {
        CreateExercise deal = new CreateExercise(Contexts.sharedInstance);
        context.ReplaceState(ConstData.GAME_STATE_EXERCISE_WAIT);
        deal.Execute();
    }
}
