/*
 * Turns AfApi responses into logic results. Start subscribes to OnAfApiResponse and sends each
 * outcome to one of three private events, which raise OnResult as response_jsonrpc,
 * response_jsonrpc_rpcerror or response_jsonrpc_error. Do picks the endpoint from the request name
 * and sends the request with the HTTP method given as its last argument.
 */
using UnityEngine;
using ru.evrevex.utils;
using System;
using HTTP;
using LitJson;

[RequireComponent(typeof(AfApi))]
public class AfApiRoulette : GameComponent {
	private AfApi afApi;
	
	public delegate void DAfApiHttpError (int statusCode, Exception error);
	public delegate void DAfApiJsonRpcResponse (LitJson.JsonData data);
	
	private event DAfApiHttpError OnHttpError;
	private event DAfApiJsonRpcResponse OnJsonRpcError;
	private event DAfApiJsonRpcResponse OnJsonRpcResponse;
	
	
	
	public override event DLogicEvent OnResult;
	// Use this for initialization
	void Start () {
		
		afApi = GetComponent<AfApi>();
		OnHttpError+= (int statusCode, Exception error) => {
			if (OnResult != null) OnResult(this, new LogicEventArgs("response_jsonrpc_error", statusCode, error));
		};
		
		OnJsonRpcError+= (LitJson.JsonData data) => {
			if (OnResult != null) OnResult(this, new LogicEventArgs("response_jsonrpc_rpcerror", data));
		};
		
		OnJsonRpcResponse+= (LitJson.JsonData data) => {
			if (OnResult != null) OnResult(this, new LogicEventArgs("response_jsonrpc", data));
		};
		
		
		afApi.OnAfApiResponse+= (AfApi.AfApiResponse apiresponse) => {
			
			Debug.Log(apiresponse.StatusCode);
			switch (apiresponse.StatusCode.ToString())
			{
			case "200":
			case "201":
				try {

					Debug.Log(" +++ "+apiresponse.Result.Result);
					JsonData result = apiresponse.Result.ToJson();
					try{
						// An error that is null or empty counts as success, and a missing error
						// key throws KeyNotFoundException, which is also treated as success. A
						// body that fails to parse reaches the outer catch and is reported as
						// 10000.
						string error = result["error"] == null ? null : result["error"].ToString();
						if(error==string.Empty || error==null){
							OnJsonRpcResponse(result);
						}else{
							OnJsonRpcError(result);
						}
					}catch(System.Collections.Generic.KeyNotFoundException){
						OnJsonRpcResponse(result);
					}
				} catch (Exception exp) {
					OnHttpError(10000, exp);
				}
				break;
				
			default:
				OnHttpError(apiresponse.StatusCode, null);
				break;
			}
		};
		
		
	}
	
	/// <summary>
	/// Expects the real arguments wrapped in one object array: either [name, args dictionary, http
	/// method] or [name, http method]. A name not listed in the switch keeps the previous host and
	/// hostPost.
	/// </summary>
	public void Do (params object[] args) {
		args = args[0] as object[];
		string url_str = MainSettings.hostShop + ":" + MainSettings.portShop;
		switch ((string)args[0]) {
		case "send_receipt": afApi.host = "http://"+url_str+"/store/receipt/"; afApi.hostPost = "http://"+url_str+"/store/receipt/"; break;
		case "buy_local_item":afApi.host = "http://" + url_str + "/store/buy/"; afApi.hostPost = "http://" + url_str + "/store/buy/"; break;
		case "send_restore_local_buy": afApi.host = "http://"+url_str+"/store/restore/"; afApi.hostPost = "http://"+url_str+"/store/restore/"; break;
		case "send_restore_receipts": afApi.host = "http://"+url_str+"/store/restore_receipts/"; afApi.hostPost = "http://"+url_str+"/store/restore_receipts/"; break;
		case "send_randomorg": afApi.host = "http://api.random.org/json-rpc/1/invoke"; afApi.hostPost = "http://api.random.org/json-rpc/1/invoke"; break;
		}
		if (args.Length > 2) 
			afApi.Send(new AfApi.AfApiRequest((string)args[0], ( System.Collections.Generic.Dictionary<string, object>)(args[1])),(string)args[2]);
		else 
			afApi.Send(new AfApi.AfApiRequest((string)args[0]),(string)args[1]);
	}
}
