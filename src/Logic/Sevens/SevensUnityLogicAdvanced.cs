/*
 * Base for every Sevens block: it exposes the controller's shared state and forwards events and
 * block switches to the parent controller. Controller casts ParentAdvanced on each access, so a
 * block attached to another controller type throws InvalidCastException on first use.
 */
using Logic.Sevens.Helper;
using SevensConsole;

namespace Logic.Sevens
{
    public abstract class SevensUnityLogicAdvanced : UnityLogicAdvanced
    {
        protected SevensUnityLogicAdvanced()
        {
        }

        public SevensController Controller
        {
            get { return (SevensController)this.ParentAdvanced; }
        }


        public GameSaveData SaveData
        {
            get { return this.Controller.SaveData; }
        }

        public PlayerAccount Account
        {
            get { return this.Controller.Account; }
        }

        public SevensManager Manager
        {
            get { return this.Controller.Manager; }
        }

        public MpStateGame MManager
        {
            get { return this.Controller.MManager; }
        }

        public virtual void DoGlobalEvent(string event_name, params object[] args)
        {
            // The block itself is passed as the sender, with the event name and arguments wrapped
            // in LogicEventArgs.
            this.ParentAdvanced.DoGlobalEvent(this, new LogicEventArgs(event_name, args));
        }

        public void SetActiveLogic(string name, params object[] args)
        {
            this.ParentAdvanced.SetActiveLogic(name, args);
        }

        public void SetActiveLogic(ILogic logic, params object[] args)
        {
            ((LogicControllerBase)this.ParentAdvanced).SetActiveLogic(logic, args);
        }
    }
}
