using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;

[ExecuteInEditMode]
public class MainSettings : MonoBehaviour
{
	public const bool APPLICATION_RELEASE = true;
	/// <summary>
	/// The host starts as the fixed IP; the lookup of HOST_DNS in Start may replace it with the
	/// address that name resolves to.
	/// </summary>
	private static string _host = HOST_IP;
	public const string HOST_IP = "203.0.113.10";
	public const string HOST_DNS = "game-server.example";
	public static string portShop = "8020";
    public static string Salt = "YOUR_SALT";

    public static bool Music { get; set; }
	public static bool CardMoves { get; set; }
	public static bool CardClick { get; set; }
	public static bool CardDoubleClick { get; set; }
	public static int SendTimeout = 1500;
	public static int ReceiveTimeout = 2500;
	public static bool internetConnectionActive = true;
	/// <summary>
	/// The HTTP and socket endpoints both follow _host, on fixed ports 8020 and 9052.
	/// </summary>
	public static string host { get { return "http://" + _host + ":8020/lb/sevens/"; } }
	public static string hostSocket { get { return _host + ":9052"; } }
	public static string hostShop { get { return _host; } }
	public static bool AdvertisingEnabled { get; set; }
	public static string ProductName { get; private set; }
	public static string BundleIdentifier { get; private set; }
	public static string BundleVersion { get; private set; }
	public const bool IsAutoGame = false;
	public const string GooglePlayGamesBoardKey = "YOUR_LEADERBOARD_ID";
	public static GoogleAnalyticsV3 googleAnalyticsV3;

	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;

	/// <summary>
	/// Values set in the inspector are copied into the static properties in Awake so other code can
	/// read them early.
	/// </summary>
	void Awake()
	{
		ProductName = productName;
		BundleIdentifier = bundleIdentifier;
		BundleVersion = bundleVersion;
	}

	void Start ()
	{
		googleAnalyticsV3 = FindObjectOfType<GoogleAnalyticsV3>();

		StartCoroutine(DnsGetHostEntry());
	}

	/// <summary>
	/// The lookup of HOST_DNS waits one frame, then runs only while _host still holds HOST_IP; on
	/// failure it logs and the IP stays.
	/// </summary>
	IEnumerator DnsGetHostEntry()
	{
		yield return new WaitForEndOfFrame();
		if (_host == HOST_IP)
		{
			try
			{
				// Only the first address returned is used.
				_host = System.Net.Dns.GetHostEntry(HOST_DNS).AddressList[0].ToString();
				Debug.Log("GetHostEntry: " + _host);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	void Update () {
	
	}
}
