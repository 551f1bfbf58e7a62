/*
 * Shows the top-score screen: entering sends the top-list request and opens the panel, a
 * "response_ok" reply fills the panel, and "close" returns to the records screen. Other replies
 * and buttons are ignored.
 */
using LitJson;

namespace Logic.Sevens
{
    public class TopScore : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_rpc_get_top");
            DoGlobalEvent("on_top_score_show");
        }

        public override void Button(params object[] args)
        {
            // Passing an argument to "records" makes it skip its intro curtains and the name
            // check.
            if (args[1] as string == "close")
            {
                SetActiveLogic("records", "top_score");
            }
        }

        public override void Response(params object[] args)
        {
            if (args[0] as string == "response_ok")
            {
                // The "as" cast passes null to the panel if args[1] is not JsonData.
                DoGlobalEvent("on_top_score_set", args[1] as JsonData);
            }
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_top_score_hide");
        }
    }
}
