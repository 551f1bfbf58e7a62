using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A screen or service that the logic shows, hides and hears results from.
/// </summary>
public interface IGameComponent
{
    event DLogicEvent OnResult;

    void Show(params object[] args);

    void Hide(params object[] args);
}

public class GameComponent : MonoBehaviour, IGameComponent
{
    public virtual event DLogicEvent OnResult;

    public bool IsShow { get; protected set; }

    public virtual void Show(params object[] args)
    {
        IsShow = true;
    }

    public virtual void Hide(params object[] args)
    {
        IsShow = false;
    }

    /// <summary>
    /// Calls back after timeout seconds of game time.
    /// </summary>
    protected void Pause(float timeout, Action callback)
    {
        StartCoroutine(PauseRoutine(timeout, callback));
    }

    private IEnumerator PauseRoutine(float timeout, Action callback)
    {
        yield return new WaitForSeconds(timeout);
        callback();
    }
}
