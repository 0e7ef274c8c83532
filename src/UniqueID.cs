/*
 * Returns a per-install id kept in PlayerPrefs, creating and saving one on the first call;
 * clearUniqueID removes it so the next call makes a new one.
 */
using UnityEngine;

/*! \brief A device-unique id kept in the player prefs */
public class UniqueId{

	static string key = "userUniqueId";
	
	/*! \brief get a unique id */
	public static string GetUniqueID() {

		string pId = string.Empty;
		
		if(PlayerPrefs.HasKey(key)){
		
			//fetch
			pId = PlayerPrefs.GetString(key);
		}
		else {
			//sGen
			pId = createId();

			// Saved at once so later calls return the same string.
			PlayerPrefs.SetString(key, pId);
			//save
			PlayerPrefs.Save();
		}
		return pId;
	}

	static string createId() {

		System.Random r = new System.Random();
		System.DateTime utc0 = new System.DateTime(2014,1,1,8,0,0,System.DateTimeKind.Utc);
		double epoch = (System.DateTime.UtcNow - utc0).TotalSeconds;
		// Joins with dashes the first two letters of the system language name, the device type,
		// seconds since a fixed UTC time, Time.time times 10000 rounded, and a random integer in
		// uppercase hex.
		string t = UnityEngine.Application.systemLanguage.ToString().Substring(0, 2)+"-"+getDeviceType()+"-"+epoch.ToString()+"-"+System.Math.Round(Time.time*10000)+"-"+string.Format("{0:X}",r.Next(500,100000000));
		Debug.Log("generated uID: " + t);
		return t;
	}

	public static string getDeviceType(){
		
		string type = "unknown";
		
		// Overwrites the default, so the type part is always android.
		type = "android";
		
		return type;
	}
	
	public static void clearUniqueID(){
		if(PlayerPrefs.HasKey(key)){
			PlayerPrefs.DeleteKey(key);
		}
	}
}
