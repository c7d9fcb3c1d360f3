using UnityEngine;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

/// <summary>
/// Timestamp Manager
/// </summary>
public class TimeManager : MonoBehaviour
{
    [HideInInspector]
    public static TimeManager Instance = null;
	private static bool _instantiated = false;
	[HideInInspector]
    public ObscuredInt currentTimestamp;
	[HideInInspector]
    public ObscuredFloat firstGenMoment;
    [HideInInspector]
    public ObscuredFloat timeoutLength = 7f;             // In seconds.
    [HideInInspector]
    public ObscuredBool safeToAskTimestamp = false;      // Will only true when timestamp was already requested from server, otherwise it'll be guessed.
	[HideInInspector]
	public ObscuredBool usingOnlineTimestamp = false;	 // Will true in case the timestamp was successfully obtained from the server. It'll be false if internet connection is unavailable.
	[HideInInspector]
    public bool serverIsConnected;
	public int debugAddMinutes;
    private ObscuredString productionPrefix = "http://api";
    private ObscuredString url = "http://api.redbitgames.com/1/";
    
	/// <summary>
	/// The first instance becomes Instance and later ones never replace it; the flag is set for
	/// every instance.
	/// </summary>
	private void Awake(){// PROLLY BAD OF USING A SINGLETON FOR THIS
		if (Instance == null) {
			Instance = this;
		}
		_instantiated = true;
	}

	// Asks the server once at launch; until it answers, GetTimestamp falls back to the device clock.
	private void Start(){
		StartCoroutine(NET_SetTimestamp());
	}

	public void SetInternalTimestamp(){
		print ("INTERNAL TIMESTAMP");
		firstGenMoment = Time.unscaledTime;
		// Device-clock Unix seconds, and the capture moment that later calls add elapsed time to.
		currentTimestamp = (int) DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds; 
		safeToAskTimestamp = true;
		serverIsConnected = false;
	}

	public int GetInternalTimestamp(){
		return( (int) DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
	}

	/// <summary>
	/// Gets the timestamp.
	/// </summary>
	/// <returns>The timestamp.</returns>
	public int GetTimestamp(){

		// Calling this before any sync falls back to the device clock, so it never returns an
		// uninitialised value.
		if(!safeToAskTimestamp){	// Not initialized yet!
			print("Timestamp not yet initialized.");
			SetInternalTimestamp();
			return( (int) currentTimestamp + ((Mathf.RoundToInt(Time.unscaledTime - firstGenMoment)) + (debugAddMinutes * 60)));
		}

		// Captured seconds plus rounded unscaled seconds since capture plus the debug offset, e.g.
		// 1000 captured at 50 s, now 80 s, debugAddMinutes 2 gives 1000 + 30 + 120 = 1150.
		return (int) currentTimestamp + ((Mathf.RoundToInt(Time.unscaledTime - firstGenMoment)) + (debugAddMinutes * 60));
    }

    public DateTime GetDateTime()
    {

        if (!safeToAskTimestamp)
        {  // Not initialized yet!
            print("Can't retrieve date and time now because timestamp is not initialized yet.");
            return (DateTime.UtcNow);
        }

        DateTime Day = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
        // Same sum as GetTimestamp but the elapsed part is truncated by the int cast instead of
        // rounded; the result is shown in the device's local zone.
        Day = Day.AddSeconds((int)currentTimestamp + (int)(Time.unscaledTime - firstGenMoment) + (debugAddMinutes * 60));

        return (System.TimeZoneInfo.ConvertTimeBySystemTimeZoneId(Day, "UTC", System.TimeZoneInfo.Local.Id));
    }

	/// <summary>
	/// If serverTimestamp is off by more than 15 minutes
	/// from local time, return that the time is not synced.
	/// </summary>
	/// <param name="serverTimestamp">Server timestamp.</param>
	public bool IsTimeSynced(int serverTimestamp){

		// 900 seconds is 15 minutes, checked in either direction.
		if(Mathf.Abs(serverTimestamp - GetTimestamp()) > 900){
			print("Attention: local time has a difference of " + (serverTimestamp - GetTimestamp()) + " seconds from server time.");
			return(false);
		}

		return(true);
	}

	/// <returns>The time difference between ServerLegacy and the current client (Using internal timestamp).</returns>
    public int getTimeDifferenceSL(int serverTimestamp) {
        // Uses the raw device clock, ignoring any server sync and debugAddMinutes.
        return serverTimestamp - GetInternalTimestamp ();
    }

    private void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {	// Resuming!
            // Resuming re-syncs only after an earlier sync; before that GetTimestamp initialises
            // lazily.
            if(safeToAskTimestamp){ // Updates only if timestamp has already been downloaded at least once.
                StartCoroutine(NET_SetTimestamp());
            }
        }
    }

	/// <summary>
	/// Disposes the request if it is still pending after the given time; the caller treats an
	/// exception on reading error as this timeout.
	/// </summary>
	public IEnumerator NET_Timeout(WWW request, ObscuredFloat time){
		yield return new WaitForSecondsRealtime(time);
		try{
			if(!request.isDone){
				request.Dispose();
			}
		}
		catch{}	// Do nothing.
	}

	public IEnumerator NET_SetTimestamp(){

		WWW request = new WWW(url + "timestamp");
		// Started before the yield so the timer runs alongside the download.
		StartCoroutine(NET_Timeout(request, timeoutLength));
		yield return request;
		
		// Reading error throws once the timeout has disposed the request, which sends this to the
		// device-clock fallback.
		try{
			var inspectError = request.error;
		}
		catch{
			print("Timestamp timeout.");
			Instance.SetInternalTimestamp();
			yield break;
		}

		if (request.error != null) {
			print("Error when requesting timestamp from server. Using internal timestamp. Error:\n" + request.error + "");
			Instance.SetInternalTimestamp();
		} else {
			Hashtable hashResult;
			try{hashResult = (Hashtable)JSON.JsonDecode(request.text);}
			catch{
				print ("ERROR! Received json for timestamp is invalid. Using internal timestamp.\n"+ request.text);
				Instance.SetInternalTimestamp();
				yield break;
			}

			// The reply must carry an "errors" array; any entry makes the whole reply count as
			// failed.
			ArrayList errors = (ArrayList)hashResult["errors"]; // Retrieving error array.
			if(errors.Count != 0){ // If there are errors...

				string messageString = string.Empty;

				foreach(Hashtable item in errors){
					messageString = messageString + "CODE " + item["code"] + ": " + WWW.UnEscapeURL((string)item["description"]) + "\n";
				}

				print("Some errors occurred while retrieving timestamp. Using internal timestamp. Click to view errors.\n\n" + messageString);

				Instance.SetInternalTimestamp();
				yield break;
			} // There are no errors.

			print ("ONLINE TIMESTAMP");
			print ("Successfully got timestamp from server. [Click to view JSONs]\n\nRECEIVED JSON:\n" + request.text + "");
			// The JSON decoder yields numbers as double, so the cast goes through double.
			Instance.currentTimestamp = (int)(double)hashResult["timestamp"];
			// Reset together with currentTimestamp so elapsed time counts from the server value.
			Instance.firstGenMoment = Time.unscaledTime;
			Instance.safeToAskTimestamp = true; // Timestamp is now safe to use.
			Instance.usingOnlineTimestamp = true;
			serverIsConnected = true;
		}
	}
}
