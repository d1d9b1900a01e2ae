/// <summary>
/// The power-up cooldown clock: it runs like a countdown, but its fill grows from 0 to 1 as the
/// power-up becomes ready again.
/// </summary>
public class CooldownClock : CountdownClock
{
    protected override float Fill()
    {
        return 1f - base.Fill();
    }
}
