// Stand-in for the UniRate plug-in: the "rate this app" prompt, which here only logs.
using UnityEngine;

public class UniRate
{
    private static readonly UniRate instance = new UniRate();

    public static UniRate Instance
    {
        get { return instance; }
    }

    public void ShowPrompt()
    {
        Debug.Log("UniRate: rate prompt shown");
    }
}
