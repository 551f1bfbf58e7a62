/*
 * Test panel that draws one immediate-mode GUI button per NetController request and logs every
 * result event from the controller to the console.
 */
using UnityEngine;

public class DemoNetController : MonoBehaviour {
    public NetController netController;

    int score;
	// Use this for initialization
	void Start () {
	    netController.OnResult += HandleOnResult;
    }

    void HandleOnResult(object sender, LogicEventArgs args) {
        Debug.Log(args.ToString());
    }
    
    void OnGUI() {
        if (GUILayout.Button("Init")) {
            // Init sends its request only while the controller is not yet initialized, so pressing
            // this again after a successful init sends nothing.
            netController.Init(0, string.Empty);
        }

        if (GUILayout.Button("Set username")) {
            netController.SetName("Wasa");
        }

        if (GUILayout.Button("Set statistic")) {
            netController.SetStatistic("sevens", 10, 3, 7);
        }

        if (GUILayout.Button("Get statistic")) {
            netController.GetStatistic();
        }
        if (GUILayout.Button("Set Score")) {
            netController.SetScore(10);
        }
        
        if (GUILayout.Button("Get Score")) {
            netController.GetScore();
        }
    }
}
