using System;

/// <summary>
/// Names an event of the logic or of a component, with its arguments.
/// </summary>
public class LogicEventArgs : EventArgs
{
    public LogicEventArgs(string eventName, params object[] args)
    {
        EventName = eventName;
        Args = args ?? new object[0];
    }

    public string EventName { get; set; }

    public object[] Args { get; set; }

    public object this[int index]
    {
        get { return Args[index]; }
    }

    public override string ToString()
    {
        return EventName + ": " + Utils.ToString(Args);
    }
}

public delegate void DLogicEvent(object sender, LogicEventArgs args);
