/*
 * Holds one float in three copies along with two check values worked out from it. Each read checks
 * the copies and check values against each other and resets everything to 0 if they disagree. save
 * and load store the value and its two check values in PlayerPrefs under three keys built from
 * saveName. load accepts a stored triple only if the check values match the value.
 */
using UnityEngine;

public class MemVar {
	private const int cnt = 3;
	private const float sec = 590;

	private float[] _vars;
	private float hash1,hash2;
	private string memName = string.Empty;

	public MemVar(string saveName) {
		memName = saveName;
		_vars = new float[cnt];
		assignAll(0);
		calcHash(0);
	}

	public float val {
		get {
			// Only _vars[0] is tested against the check values. checkMulti then confirms that the
			// other copies equal it.
			if(!checkHash(_vars[0],hash1,hash2)) {
				Debug.LogError("wrong hash: "+memName);
				assignAll(0);
				calcHash(0);
			}else if(!checkMulti(_vars[0])) {
				Debug.LogError("wrong multi: "+memName);
				assignAll(0);
				calcHash(0);
			}
			return _vars[0];
		}
		set {
			// Every write refreshes both the check values and all three copies, so the next read
			// passes.
			calcHash(value);
			assignAll(value);
		}
	}

	public void save() {
		PlayerPrefs.SetFloat(memName+"_sie",_vars[0]);
		PlayerPrefs.SetFloat(memName+"_zaman",hash1);
		PlayerPrefs.SetFloat(memName+"_polo",hash2);
	}

	public void load() {
		// All three keys must be present. If any one is missing, the value starts from 0.
		if(PlayerPrefs.HasKey(memName+"_sie") && PlayerPrefs.HasKey(memName+"_zaman") && PlayerPrefs.HasKey(memName+"_polo")) {
			//read the data
			float sie = PlayerPrefs.GetFloat(memName+"_sie");
			float zaman = PlayerPrefs.GetFloat(memName+"_zaman");
			float polo = PlayerPrefs.GetFloat(memName+"_polo");
			//check the hash
			if(checkHash(sie,zaman,polo)) {
				assignAll(sie);
				calcHash(sie);
			} else {
				// A stored value whose check values don't match is replaced with 0, and the zeros
				// are saved at once.
				assignAll(0);
				calcHash(0);
				//save a clean value
				save();
			}
		} else {
			assignAll(0);
			calcHash(0);
		}
	}

	/// <summary>
	/// Example: vv = 10 gives hash1 = (10 + 590) * 2 = 1200 and hash2 = (1200 - 590) * 4 - 10 =
	/// 2430.
	/// </summary>
	private void calcHash(float vv) {
		hash1 = 			(vv+sec)*2;
		hash2 = (hash1-sec)*4-	vv;
	}

	private bool checkMulti(float iss) {
		for(int i=0; i<cnt;i++) {
			if(_vars[i] != iss) return false;
		}
		return true;
	}

	/// <summary>
	/// Recomputes the check values from v with the same formula as calcHash and compares both for
	/// exact equality.
	/// </summary>
	private bool checkHash(float v,float hi1,float hi2) {
		float a = (v+sec)*2;
		float b = (a-sec)*4-v;
		if(a == hi1 && b == hi2) return true;
		return false;
	}

	private void assignAll(float val) {
		for(int i=0;i<cnt;i++) _vars[i] = val;
	}
}
