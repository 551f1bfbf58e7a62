using Logic.Sevens;
using UnityEngine;

/// <summary>
/// The start: creates the game's controller and runs it every frame.
/// </summary>
public class GameMainLogic : MonoBehaviour
{
    public SevensController Controller { get; private set; }

    private bool initialized;

    void Awake()
    {
        Controller = new SevensController(this, "seven");
    }

    /// <summary>
    /// The first Update comes after every assigner's Start, so Init runs once all have subscribed.
    /// </summary>
    void Update()
    {
        if (!initialized)
        {
            initialized = true;
            Controller.Init();
        }
        Controller.OnUpdate(Time.deltaTime);
    }
}
