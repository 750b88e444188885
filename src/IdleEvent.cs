/// <summary>
/// Idle event with no start work. Ending it marks it done and notifies any OnEventDone subscriber
/// with itself.
/// </summary>
public class IdleEvent : SZEvent
{

    protected override void OnEventEnd()
    {
        isDone = true;
        if (OnEventDone != null)
        {
            OnEventDone(this);
        }
    }

    protected override void OnEventStart()
    {
    }

}
