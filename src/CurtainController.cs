/*
 * Fades a background and a foreground sprite to a target alpha while keeping them white, or snaps
 * both fully shown or hidden. Each fade runs as a coroutine tagged with a per-sprite counter, so a
 * newer fade on the same sprite takes over and the older one stops writing colors. Every fade,
 * finished or superseded, still calls its callback, which raises OnResult with the caller's key.
 */
using System;
using System.Collections;
using UnityEngine;

public class CurtainController : GameComponent, IGameComponent {
    public SpriteRenderer background;
    public SpriteRenderer foreground;
    Color hideColor = new Color(1, 1, 1, 0);
    Color showColor = new Color(1, 1, 1, 1);

    int idForeground;
    int idBackground;

    public override event DLogicEvent OnResult;

    public void SetBackground(float alpha, float timeout, string keyBack) {
        StartCoroutine(SetAlphaBackground(background, background.color, GetWhite(alpha), timeout, new Action(()=>{
            OnResult(this, new LogicEventArgs(keyBack));
        })));
    }

    public void SetForeground(float alpha, float timeout, string keyBack) {
        StartCoroutine(SetAlphaForeground(foreground, foreground.color, GetWhite(alpha), timeout, new Action(()=>{
            OnResult(this, new LogicEventArgs(keyBack));
        })));
    }

    public void ShowFast() {
        background.color = showColor;
        foreground.color = showColor;
    }

    /// <summary>
    /// ShowFast and HideFast do not bump the counters, so a fade still running keeps writing its
    /// own color on later frames.
    /// </summary>
    public void HideFast() {
        background.color = hideColor;
        foreground.color = hideColor;
    }

    IEnumerator SetAlphaBackground(SpriteRenderer sprite, Color A, Color B, float timeout, Action callback) {
        int id = ++idBackground;
        float counterTime = 0.0f;

        float cof = 0f;
        // cof is elapsed time over timeout, e.g. 0.5 s into a 2 s fade gives 0.25; with timeout 0
        // the first step gives infinity or NaN, so the loop ends and B is applied and the callback
        // runs before StartCoroutine returns.
        while (id == idBackground && (cof = (counterTime += Time.deltaTime) / timeout) < 1f) {
            sprite.color = Color.Lerp(A, B, cof);
            yield return new WaitForEndOfFrame();
        }
        if (id == idBackground) {
            sprite.color = B;
        }

        // A superseded fade leaves early with time left, e.g. 0.3 s into a 1 s fade, and hands the
        // remaining 0.7 s to Pause instead of calling back now.
        if (counterTime < timeout) {
            Pause(timeout - counterTime, callback);
        } else {
            callback();
        }
    }

    IEnumerator SetAlphaForeground(SpriteRenderer sprite, Color A, Color B, float timeout, Action callback) {
        int id = ++idForeground;
        float counterTime = 0.0f;

        float cof = 0f;
        while (id == idForeground && (cof = (counterTime += Time.deltaTime) / timeout) < 1f) {
            sprite.color = Color.Lerp(A, B, cof);
            yield return new WaitForEndOfFrame();
        }
        if (id == idForeground) {
            sprite.color = B;
        }

        if (counterTime < timeout) {
            Pause(timeout - counterTime, callback);
        } else {
            callback();
        }
    }

    Color GetWhite(float alpha) {
        return new Color(1, 1, 1, alpha);
    }

    void Awake() {
        // Centers both sprites on the curtain in x and y while keeping their depth.
        background.transform.localPosition = new Vector3(0, 0, background.transform.localPosition.z);
        foreground.transform.localPosition = new Vector3(0, 0, foreground.transform.localPosition.z);
        idForeground = idBackground = 0;
    }
}
