/*
 * Turns global curtain events into calls by method name on the curtain component, and passes each
 * result event name on through SendActiveLogic.
 */
using UnityEngine;

public class CurtainAssigner : AssignerBase, IAssigner {

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
        switch (args.EventName) {
            case "on_curtain_fast_show":
                DoMethod("ShowFast");
                break;

            case "on_curtain_fast_hide":
                DoMethod("HideFast");
                break;

            case "on_curtain_back_set":
                CallMethod("SetBackground", args.Args);
                break;

            case "on_curtain_fore_set":
                CallMethod("SetForeground", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args) {
        SendActiveLogic(args.EventName);
    }

    void CallMethod(string methodName, object[] args) {
        // Args are read as alpha, then timeout, then an optional key that comes back as the result
        // event name; without a third entry an empty key is sent.
        object keyBack = args.Length > 2 ? args[2] : string.Empty;
        DoMethod(methodName, args[0], args[1], keyBack);
    }
}
