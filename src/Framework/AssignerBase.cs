using System.Linq;
using System.Reflection;
using Logic.BaseBlocksLogic;
using UnityEngine;

/// <summary>
/// Marks a component that joins the logic's global events to a component on its object.
/// </summary>
public interface IAssigner
{
}

/// <summary>
/// Hears the controller's global events and the results of the components on its own object, and
/// calls those components' methods by name.
/// </summary>
public abstract class AssignerBase : MonoBehaviour
{
    public LogicControllerAdvancedBase Controller { get; protected set; }

    public virtual void Start()
    {
        Controller = FindObjectOfType<GameMainLogic>().Controller;
        Controller.OnGlobalEvent += HandleOnGlobalEvent;
        foreach (var component in GetComponents<IGameComponent>())
        {
            component.OnResult += HandleOnResult;
        }
    }

    protected virtual void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
    }

    protected virtual void HandleOnResult(object sender, LogicEventArgs args)
    {
    }

    /// <summary>
    /// Calls the method with args as its one params argument.
    /// </summary>
    protected void Do(string method, params object[] args)
    {
        Call(method, new object[] { args });
    }

    /// <summary>
    /// Calls the method with args spread over its parameters.
    /// </summary>
    protected void DoMethod(string method, params object[] args)
    {
        Call(method, args);
    }

    protected void SendActiveLogic(params object[] args)
    {
        Controller.Do(args);
    }

    /// <summary>
    /// "Type.Method" names the component of that type; a plain name, the first component on this
    /// object that has the method.
    /// </summary>
    private void Call(string name, object[] args)
    {
        string typeName = null;
        int dot = name.LastIndexOf('.');
        if (dot >= 0)
        {
            typeName = name.Substring(0, dot);
            name = name.Substring(dot + 1);
        }
        foreach (var component in GetComponents<Component>().OrderBy(c => c is IGameComponent ? 0 : 1))
        {
            if (component is AssignerBase || (typeName != null && component.GetType().Name != typeName))
            {
                continue;
            }
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var method in component.GetType().GetMethods(flags).Where(m => m.Name == name))
            {
                var values = Bind(method.GetParameters(), args);
                if (values != null)
                {
                    method.Invoke(component, values);
                    return;
                }
            }
        }
        Debug.LogWarning(GetType().Name + ": no method " + name + " for " + Utils.ToString(args));
    }

    private static object[] Bind(ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length == 1 && parameters[0].ParameterType == typeof(object[]) && !(args.Length == 1 && args[0] is object[]))
        {
            return new object[] { args };
        }
        if (parameters.Length != args.Length)
        {
            return null;
        }
        for (int i = 0; i < args.Length; i++)
        {
            var type = parameters[i].ParameterType;
            if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
            {
                return null;
            }
        }
        return args;
    }
}

/// <summary>
/// Shows and hides the component on its object on on_NAME_show and on_NAME_hide, NAME being the
/// object's name, and hands on every result with its name and all its arguments.
/// </summary>
public class UniversalAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        if (args.EventName == "on_" + name + "_show")
        {
            Do("Show", args.Args);
        }
        else if (args.EventName == "on_" + name + "_hide")
        {
            Do("Hide", args.Args);
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(ru.evrevex.utils.U.Insert(args.Args, args.EventName, 0));
    }
}
