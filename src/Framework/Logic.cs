using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// A named block of the logic: entered, left, and handed what the screens report.
    /// </summary>
    public interface ILogic
    {
        void OnEnter(params object[] args);

        void OnExit(params object[] args);

        void Do(params object[] args);
    }

    public interface IUnityLogic : ILogic
    {
        void OnUpdate(float deltaTime, params object[] args);
    }

    public interface ILogicController
    {
        ILogic Active { get; }

        void Init();

        void Do(params object[] args);

        void OnUpdate(float deltaTime, params object[] args);

        void SetActiveLogic(string name, params object[] args);
    }

    /// <summary>
    /// Holds the named blocks and switches between them; one block is active at a time.
    /// </summary>
    public class LogicControllerBase : ILogicController
    {
        private readonly Dictionary<string, ILogic> blocks = new Dictionary<string, ILogic>();

        public ILogic Active { get; protected set; }

        public virtual void Add(string name, ILogic block)
        {
            blocks.Add(name, block);
        }

        public virtual void Init()
        {
        }

        public virtual void Do(params object[] args)
        {
            if (Active != null)
            {
                Active.Do(args);
            }
        }

        public virtual void OnUpdate(float deltaTime, params object[] args)
        {
        }

        public void SetActiveLogic(string name, params object[] args)
        {
            SetActiveLogic(blocks[name], args);
        }

        /// <summary>
        /// The old block leaves and the new one enters with the same args.
        /// </summary>
        public void SetActiveLogic(ILogic logic, params object[] args)
        {
            if (Active != null)
            {
                Active.OnExit(args);
            }
            Active = logic;
            logic.OnEnter(args);
        }
    }

    /// <summary>
    /// A block that hears a frame's update and routes what it is handed by its first argument.
    /// </summary>
    public abstract class UnityLogicAdvanced : IUnityLogic
    {
        public BaseBlocksLogic.LogicControllerAdvancedBase ParentAdvanced { get; set; }

        public virtual void OnEnter(params object[] args)
        {
        }

        public virtual void OnExit(params object[] args)
        {
        }

        public virtual void OnUpdate(float deltaTime, params object[] args)
        {
        }

        /// <summary>
        /// "button" goes to Button, end_* to End, response* to Response, anything else to Mod.
        /// </summary>
        public void Do(params object[] args)
        {
            string name = args.Length > 0 ? args[0] as string : null;
            if (name == "button")
            {
                Button(args);
            }
            else if (name != null && name.StartsWith("end_"))
            {
                End(args);
            }
            else if (name != null && name.StartsWith("response"))
            {
                Response(args);
            }
            else
            {
                Mod(args);
            }
        }

        public virtual void Button(params object[] args)
        {
        }

        public virtual void End(params object[] args)
        {
        }

        public virtual void Mod(params object[] args)
        {
        }

        public virtual void Response(params object[] args)
        {
        }
    }
}

namespace Logic.BaseBlocksLogic
{
    /// <summary>
    /// Adds the global events that the assigners hear.
    /// </summary>
    public class LogicControllerAdvancedBase : LogicControllerBase
    {
        public event DLogicEvent OnGlobalEvent;

        public IUnityLogic UnityActive
        {
            get { return Active as IUnityLogic; }
        }

        public override void Add(string name, ILogic block)
        {
            base.Add(name, block);
            var advanced = block as UnityLogicAdvanced;
            if (advanced != null)
            {
                advanced.ParentAdvanced = this;
            }
        }

        public void DoGlobalEvent(object sender, LogicEventArgs args)
        {
            if (OnGlobalEvent != null)
            {
                OnGlobalEvent(sender, args);
            }
        }

        public void DoGlobalEvent(object sender, string name, params object[] args)
        {
            DoGlobalEvent(sender, new LogicEventArgs(name, args));
        }
    }
}
