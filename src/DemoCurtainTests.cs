/*
 * Drives the curtain through a timed script and prints each OnResult event name with the local
 * time; the public setters fade to a given alpha over a random 0.5 to 1.7 seconds with fixed keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class DemoCurtainTests : MonoBehaviour {

    public Text text;
    CurtainController curtain;

    // Use this for initialization
    IEnumerator Start() {
        curtain = GetComponent<CurtainController>();

        curtain.OnResult += HandleOnResult;
        yield return new WaitForSeconds(1f);
        text.text = "Fore... ";
        curtain.SetForeground(0f, 0f, string.Empty);
        yield return new WaitForSeconds(1f);
        text.text = "Start background...";
        curtain.SetBackground(0.5f, 2f, string.Empty);
        // This call takes over the background at once, so it fades to alpha 0 over 1 s while the
        // first fade stops after one step and still hands its callback on.
        curtain.SetBackground(0f, 1f, string.Empty);

    }

    void HandleOnResult(object sender, LogicEventArgs args) {
        text.text = "HandleOnResult: " + args.EventName +". " + DateTime.Now.ToLongTimeString();
    }

    public void SetBackground(float alpha) {
        curtain.SetBackground(alpha, UnityEngine.Random.Range(0.5f, 1.7f), "background");
    }

    public void SetForeground(float alpha) {
        curtain.SetForeground(alpha, UnityEngine.Random.Range(0.5f, 1.7f), "foreground");
    }

    // Update is called once per frame
    void Update() {

    }
}
