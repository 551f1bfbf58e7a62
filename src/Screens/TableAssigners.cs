using System.Linq;
using UnityEngine;

/// <summary>
/// Makes and hands out the deck's cards.
/// </summary>
public class DeckAssigner : UniversalAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_deck_init": DoMethod("DeckInit", args[0], args[1]);
                break;
            case "on_deck_sync": DoMethod("DeckSync", args[0], args[1]);
                break;
            case "on_deck_pull": DoMethod("DeckPull", args[0]);
                break;
            case "on_reset": DoMethod("DeckReset");
                break;
        }
    }
}

/// <summary>
/// Lays the played cards on the field.
/// </summary>
public class FieldAssigner : UniversalAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_field_init": DoMethod("FieldInit", args.Args);
                break;
            case "on_field_add": DoMethod("FieldAdd", args.Args);
                break;
            case "on_field_sync": DoMethod("FieldSync", args.Args);
                break;
            case "on_reset": DoMethod("FieldInit", 0);
                break;
        }
    }
}

/// <summary>
/// on_bank ("sync" or "set", then the credits and the bank) goes to Sync or Set.
/// </summary>
public class BankAssigner : UniversalAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        if (args.EventName == "on_bank")
        {
            DoMethod((string)args[0] == "sync" ? "Sync" : "Set", args.Args.Skip(1).ToArray());
        }
    }
}

/// <summary>
/// The message: its close reports end_message_close with the tag it was shown with.
/// </summary>
public class MessageAssigner : AssignerBase, IAssigner
{
    private object tag;

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_message_show":
                tag = args.Args.Length > 1 ? args[1] : null;
                Do("Show", args.Args);
                break;
            case "on_message_hide": Do("Hide");
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic("end_message_close", tag);
    }
}

/// <summary>
/// The online message: its text (the optional third argument before the first), a spinner while
/// the second is true, and a close button.
/// </summary>
public class MpMessageAssigner : AssignerBase, IAssigner
{
    public GameObject spinner;

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_message_mp_show":
            case "on_message_mp":
                spinner.SetActive(args.Args.Length > 1 && (bool)args[1]);
                Do("Show", args.Args.Length > 2 ? args[2] : args[0]);
                break;
            case "on_message_mp_hide": Do("Hide");
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic("button", "close");
    }
}

/// <summary>
/// The move timer.
/// </summary>
public class TimerAssigner : UniversalAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_timer_show": Do("Show", args.Args);
                break;
            case "on_timer_hide": Do("Hide");
                break;
            case "on_timer_reset": DoMethod("ResetTimer");
                break;
        }
    }
}
