/*
 * Sends score, name, statistic, leaderboard and account-binding requests as query strings through
 * the AFJsonRpc host and turns its replies into OnResult events: on_response for status OK,
 * error_response for other statuses or RPC errors, and error_http with the status code and
 * exception. Each request keeps its query in urlLast and resets countRepeat. IsInit is set only by
 * a successful reply whose cmd is init, and AccountBind clears it so the next Init goes out again.
 */
using System;
using UnityEngine;
using LitJson;

#pragma warning disable 0414

/// <summary>
/// The numeric value is sent as acc_type by AccountBind; Init always sends 0, the Anonymous value.
/// </summary>
public enum AuthType : int {
    Anonymous,
    FB,
    Google,
    VK,
    Twitter,
    GC
} 

public class NetController : GameComponent, IGameComponent {

    public override event DLogicEvent OnResult;
    public AFJsonRpc jsonRPC;

    protected int Score { get; set; }
    protected string Name { get; set; }
    protected string DeviceUID;

    private bool IsInit { get; set; }
    private int countRepeat; 
    /// <summary>
    /// Number of entries requested by GetTop.
    /// </summary>
    private int CountItemInTop = 11;

    private string urlLast = string.Empty;
    private string urlError = string.Empty;

    public void Init(int score, string username) {
        countRepeat = 0;
        if (!IsInit) {
            // Score and Name are stored as a side effect while formatting; the name is
            // percent-escaped, so spaces and ampersands cannot break the query.
            jsonRPC.GetHost(urlLast = string.Format("cmd={0}&uuid={1}&score={2}&username={3}&acc_type=0&acc_id=", "init", DeviceUID, Score = score, Uri.EscapeDataString(Name = username)));
        }
    }

    public void GetScore() {
        countRepeat = 0;
        jsonRPC.GetHost(urlLast = string.Format("cmd={0}&uuid={1}", "get_score", DeviceUID));

    }

    public void SetScore(int score) {
        countRepeat = 0;
        jsonRPC.GetHost(urlLast = string.Format("cmd={0}&uuid={1}&score={2}", "set_score", DeviceUID, Score = score));

    }

    public void GetTop() {
        countRepeat = 0;
        jsonRPC.GetHost(urlLast = string.Format("cmd={0}&uuid={1}&count={2}", "get_top", DeviceUID, CountItemInTop.ToString()));

    }

    public void SetName(string name) {
        countRepeat = 0;
        jsonRPC.GetHost(urlLast = string.Format("cmd={0}&uuid={1}&username={2}", "set_username", DeviceUID, Uri.EscapeDataString(Name = name)));
    }

    //win - 1 - победа, 0 - проигрыш.
    public void SetStatistic(string nameGame, int win, int count, int score) {
        countRepeat = 0;
        // values carries win, count and score as colon pairs, e.g. SetStatistic("sevens", 10, 3,
        // 7) sends values=win:10,game:3,score:7.
        jsonRPC.GetHost(urlLast = string.Format("cmd={0}&values=win:{2},game:{3},score:{4}&uuid={5}",
            "set_statistic", nameGame, win, count, score, DeviceUID));
    }

    public void GetStatistic() {
        countRepeat = 0;
        jsonRPC.GetHost(urlLast = string.Format("cmd={0}&uuid={1}", "get_statistic", DeviceUID));
    }

    public void AccountBind(string UserName, string UserID, AuthType AuthType) {
        countRepeat = 0;
        //Если привязка была произведена на другом аккунте
        IsInit = false; 
        urlLast = string.Format(string.Format("cmd={0}&uuid={1}&acc_type={2}&acc_id={3}&username={4}&native=1", "bind", DeviceUID, (int)AuthType, UserID, Uri.EscapeDataString(UserName)));
        Debug.LogError(urlLast);
        jsonRPC.GetHost(urlLast);
    }

    void Awake() {
        IsInit = false;
        DeviceUID = AFJsonRpc.DeviceUID;
        jsonRPC.OnHttpError += HandleOnHttpError;
        jsonRPC.OnJsonRpcError += HandleOnJsonRpcError;
        jsonRPC.OnJsonRpcResponse += HandleOnJsonRpcResponse;
    }

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void HandleOnJsonRpcResponse(JsonData data) {
        // status and cmd are read as strings from the reply; an OK reply is reported before IsInit
        // is updated.
        if ((string)data["status"] == "OK") {
            OnResult(this, new LogicEventArgs("on_response", data));
            if (!IsInit) {
                IsInit = (string)data["cmd"] == "init";
            }
        } else {
            HandleOnJsonRpcError(data);
        }
    }

    void HandleOnJsonRpcError(JsonData data) {
        OnResult(this, new LogicEventArgs("error_response", data));
    }

    void HandleOnHttpError(int statusCode, Exception error) {
        OnResult(this, new LogicEventArgs("error_http", statusCode, error));
    }
}
