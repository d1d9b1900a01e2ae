/// <summary>
/// Base for game states: the state manager calls TransitionOut on leaving and TransitionIn on
/// entry.
/// </summary>
public abstract class State
{
    public abstract void TransitionIn();
    public abstract void TransitionOut();
}
