/// <summary>
/// The account screen.
/// </summary>
public class AccountAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        // Account events are matched by their exact name. Any other global event is ignored here.
        switch (args.EventName)
        {
            case "on_account_show": Do("Show", args.Args);
                break;
            case "on_account_hide": Do("Hide", args.Args);
                break;
            case "on_btn_enable": Do("EnableButtons", args.Args);
                break;
            // Disabling passes none of the event's arguments, while enabling hands all of them to
            // EnableButtons.
            case "on_btn_disable": DoMethod("DisableButtons");
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // Every result is passed on under its own event name and carries only its first argument.
        SendActiveLogic(args.EventName, args[0]);
    }
}

/// <summary>
/// Starts a sign-in and reports how it ended, with the sign-in's arguments as args[1].
/// </summary>
public class SocialAuthAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // Each provider event calls its method with no arguments, and the event's own
            // arguments are not used.
            case "on_auth_vk": DoMethod("AuthenticateVK");
                break;
            case "on_auth_fb": DoMethod("AuthenticateFB");
                break;
            case "on_auth_g+": DoMethod("AuthenticateGPlus");
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // Results are renamed to end_auth_ok, end_auth_fail or end_data_fail. A result with any
        // other name is not forwarded.
        switch (args.EventName)
        {
            case "EventAuthed": SendActiveLogic("end_auth_ok", args.Args);
                break;
            case "EventAuthedFAILED": SendActiveLogic("end_auth_fail", args.Args);
                break;
            case "EventGetDataFAILED": SendActiveLogic("end_data_fail", args.Args);
                break;
        }
    }
}
