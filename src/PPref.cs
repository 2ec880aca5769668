/*
 * Keeps player data in PlayerPrefs: a life count capped at MaxLife, a timestamp for refilling
 * lives, the game selections, and the sound and difficulty settings. Start writes a default for
 * any missing key. While lives are below the cap, Update adds one life each time RestoreTime
 * seconds have passed since the stored timestamp. The other members read or write single keys,
 * most of them saving at once.
 */
using UnityEngine;

public class PPref : MonoBehaviour {

	public int MaxLife;
	public int NowLife;
	public long TimeDiff;
	public int RestoreTime; //in seconds
	/// <summary>
	/// Seconds left before the next life, or -1 once the period has passed.
	/// </summary>
	public int TimeToRestore;

	void Start() {		
		TimeDiff = 0; 
		MaxLife = 3;
		RestoreTime = 3600;

		if(!PlayerPrefs.HasKey("Life")) {
			PlayerPrefs.SetInt("Life",MaxLife);
			PlayerPrefs.Save();
		}

		if(!PlayerPrefs.HasKey("LastTimeZ")) {
			// Local time as yyyyMMddHHmmss, the exact format Update parses back with ParseExact.
			string T = string.Format("{0:yyyyMMddHHmmss}",System.DateTime.Now);
			PlayerPrefs.SetString("LastTimeZ",T);
			PlayerPrefs.Save();
		}

		if(!PlayerPrefs.HasKey("GameStatus")) {
			PlayerPrefs.SetString("GameStatus",string.Empty);
			PlayerPrefs.Save();
		}

		//Shop
		if(!PlayerPrefs.HasKey("Music")) {
			PlayerPrefs.SetInt("Music",0); //0 true, 1 false
			PlayerPrefs.Save();
		}

		if(!PlayerPrefs.HasKey("FX")) {
			PlayerPrefs.SetInt("FX",0); //0 true, 1 false
			PlayerPrefs.Save();
		}

		if(!PlayerPrefs.HasKey("Diff")) {
			PlayerPrefs.SetInt("Diff",3); //1 easy ... 3 hard
			PlayerPrefs.Save();
		}

		NowLife = PlayerPrefs.GetInt("Life");
	}

	void Update() {
		NowLife = PlayerPrefs.GetInt("Life");
		// At full life nothing here runs and the stored time is left as it is; TimeRemovedLife
		// restarts the clock.
		if(NowLife < MaxLife) {
			System.DateTime LastStoredTime = System.DateTime.ParseExact(PlayerPrefs.GetString("LastTimeZ"), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
			
			TimeDiff = (long)(System.DateTime.Now - LastStoredTime).TotalSeconds;
			
			// With RestoreTime 3600, 1000 seconds elapsed gives 2600, exactly 3600 gives 0 and
			// still waits, and 3601 gives -1.
			TimeToRestore = TimeDiff > RestoreTime ? -1 : RestoreTime - (int)TimeDiff;
			if(TimeToRestore < 0) {
				// The clock restarts from now, so each refill adds one life and any time beyond
				// one period is not carried over to the next.
				PlayerPrefs.SetString("LastTimeZ",string.Format("{0:yyyyMMddHHmmss}",System.DateTime.Now));
				AddLife();
			}
		}
	}

	/// <summary>
	/// Starts the refill clock from now only when NowLife, as last read by Start or Update, equals
	/// MaxLife; below the cap a period is already running.
	/// </summary>
	public void TimeRemovedLife() {
		if(NowLife == MaxLife) { 
			PlayerPrefs.SetString("LastTimeZ",string.Format("{0:yyyyMMddHHmmss}",System.DateTime.Now));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Writes the three selection keys without calling Save.
	/// </summary>
	public void Reset() {
		PlayerPrefs.SetInt("WhichLevel",0); /* Remove Level */ 
		PlayerPrefs.SetInt("SideSelected",1); /* Remove SideSelected */
		PlayerPrefs.SetString("ArmySelected","O"); /*Remove Army */
	}

	public void AddLife() {
		// AddLife stops at MaxLife and RemLife stops at 0, so the stored count stays in that
		// range.
		if(PlayerPrefs.GetInt("Life") < MaxLife) {
			PlayerPrefs.SetInt("Life",PlayerPrefs.GetInt("Life") + 1);
			PlayerPrefs.Save();
		}
	}


	public void RemLife() {
		if(PlayerPrefs.GetInt("Life") > 0) {
			PlayerPrefs.SetInt("Life",PlayerPrefs.GetInt("Life") - 1);
			PlayerPrefs.Save();
		}
	}


	public void SetStatus(string Status) {
		PlayerPrefs.SetString("GameStatus",Status);
		PlayerPrefs.Save();
	}

	public void SaveP() {
		PlayerPrefs.Save();
	}

	public void SetGame(int Level, int Side, string Army) {
		PlayerPrefs.SetInt("WhichLevel",Level);
		PlayerPrefs.SetInt("SideSelected",Side);
		PlayerPrefs.SetString("ArmySelected",Army);
		PlayerPrefs.Save();
	}

	public void SetWorld(string W) {
		PlayerPrefs.SetString("World",W);
		PlayerPrefs.Save();
	}

	public string GetWorld() {
		return PlayerPrefs.GetString("World");
	}

	public int GetSide() {
		return PlayerPrefs.GetInt("SideSelected");
	}

	public int GetLevel() {
		return PlayerPrefs.GetInt("WhichLevel");
	}

	public string GetArmy() {
		return PlayerPrefs.GetString("ArmySelected");
	}

	public string GetStatus() {
		return PlayerPrefs.GetString("GameStatus");
	}

	public int GetLife() {
		return PlayerPrefs.GetInt("Life");
	}

	public void SetFX() {
		int FStatus = PlayerPrefs.GetInt("FX");
		// Toggle: 1 becomes 0 and any other value becomes 1.
		if(FStatus == 1) PlayerPrefs.SetInt("FX",0); else PlayerPrefs.SetInt("FX",1);
		PlayerPrefs.Save();
	}
	
	public int GetFX() {
		return PlayerPrefs.GetInt("FX");
	}

	public void SetMusic() {
		int FStatus = PlayerPrefs.GetInt("Music");
		if(FStatus == 1) PlayerPrefs.SetInt("Music",0); else PlayerPrefs.SetInt("Music",1);
		PlayerPrefs.Save();
	}
	
	public int GetMusic() {
		return PlayerPrefs.GetInt("Music");
	}

	public void SetDiff(int d) {
		PlayerPrefs.SetInt("Diff",d);
		PlayerPrefs.Save();
	}

	public int GetDiff() {
		return PlayerPrefs.GetInt("Diff");
	}







}
