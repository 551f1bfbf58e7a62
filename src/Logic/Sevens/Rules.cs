
/*
 * Shows the rules text over faded-in curtains. Close or escape fades the fore curtain with the
 * "curtain_back" tag. When that tag arrives through Mod, the rules are hidden and the state
 * switches to "select_game". On leaving, the back curtain is reset and the buttons are enabled
 * again.
 */
namespace Logic.Sevens
{
    /// <summary>
    /// Логика правил игры.
    /// </summary>
    public class Rules : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_curtain_back_set", 0.5f, 1.5f);
            DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f);
            DoGlobalEvent("on_rules_show", GameTextManager.textRules);
        }

        public override void Button(params object[] args)
        {
            // Escape and close share one path; the arrow buttons go to their own handlers.
            switch (args[1] as string)
            {
                case "escape":
                case "close":
                    Close();
                    break;

                case "arrow_left":
                    ArrowLeft();
                    break;

                case "arrow_right":
                    ArrowRight();
                    break;
            }
        }

        public override void Mod(params object[] args)
        {
            if (args[0] as string == "curtain_back")
            {
                DoGlobalEvent("on_rules_hide");
                SetActiveLogic("select_game");
            }
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_curtain_back_set", 1f, 0f);
            DoGlobalEvent("on_button_enable");
        }

        private void Close()
        {
            // The "curtain_back" tag passed here is the one Mod waits for before leaving.
            DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "curtain_back");
        }

        private void ArrowLeft()
        {
        }

        private void ArrowRight()
        {
        }
    }
}
