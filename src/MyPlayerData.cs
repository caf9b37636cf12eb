/*
 * Tracks which players are unlocked and which one is selected, and saves or loads this through
 * PlayerPrefs. Players are named in myPlayers. Unlocks are kept as a per-index 0/1 list in legacy
 * mode, or as a list of names otherwise, and the private mode flag is only ever false here. MyLoad
 * rebuilds the 0/1 list from storage, converts it to names by position, and then adds the stored
 * names. Index lookups throw when the index is out of range.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MyPlayerData : MonoBehaviour {

	public List<string> myUnlockedPlayers;
	public List<string> myPlayers;
	public List<int> myBallsUnlocked;
	public string mySelectedPlayer;
	bool myLegacy = false;

	public MyPlayerData() {
		if (!myLegacy) {
			myUnlockedPlayers = new List<string>();
			myPlayers = new List<string>();
		}
	}

	public void MyClearAll() {
		// Erases every PlayerPrefs key, not only the unlock keys.
		PlayerPrefs.DeleteAll();
	}

	public string MyPlayerName(int num) {
		return myPlayers[num];
	}

	public void MySetPlayerNames(List<string> names) {
		myPlayers.Clear();
		// Relies on myBallsUnlocked already existing, as it does after MyLoad has run.
		myBallsUnlocked.Clear();
		foreach(string name in names) {
			myPlayers.Add(name);
			myBallsUnlocked.Add(0);
		}
		// The first name is always unlocked and becomes the selection, so an empty names list
		// throws here.
		MyUnlockPlayerInt(0);
		mySelectedPlayer = MyPlayerName(0);
	}

	public List<string> MyPlayerNames() {
		return myPlayers;
	}

	public bool MySelectedPlayerMatchesPlayer(int num) {
		return MyPlayerName(num) == mySelectedPlayer;
	}

	public void MyUnlockPlayerInt(int num) {
		if (myLegacy) {
			myBallsUnlocked[num] = 1; 
		} else {
			string name = MyPlayerName(num);
			MyUnlockPlayerString(name);
		}
	}

	public void MyUnlockPlayerString(string player) {
		// Duplicates are ignored, so repeated loads or conversions never add a name twice.
		if (!myUnlockedPlayers.Contains(player)) {
			myUnlockedPlayers.Add(player);
		}
	}

	public bool MyPlayerIntIsUnlocked(int num) {
		if (myLegacy) {
			int value = myBallsUnlocked[num];
			if (value == 1) {
				return true;
			}
			return false;
		} else {
			string name = MyPlayerName(num);
			if (myUnlockedPlayers.Contains(name)) {
				return true;
			}
			return false;
		}
	}

	public void MySetSelectedPlayer(int num) {
		mySelectedPlayer = MyPlayerName(num);
	}

	public string MySelectedPlayer() {
		return mySelectedPlayer;
	}

	public void MySave() {
		if (myLegacy) {
			int[] myPlayerData = myBallsUnlocked.ToArray();
			// Only the key for the active mode is written, and the other key keeps its last stored
			// value.
			PlayerPrefsX.SetIntArray("Unlocked Balls", myPlayerData);
		} else {
			string[] myPlayerData = myUnlockedPlayers.ToArray();
			PlayerPrefsX.SetStringArray("Unlocked Players", myPlayerData);
		}
		PlayerPrefs.Save();
	}

	public void MyLoad() {
		//Balls are legacy at this point, but go ahead and leave
		//It will be used to create what Players are unlocked
		//Upon upgrade of the game
		int num = myPlayers.Count;
		// Starting empty means that a missing key leaves only the zeros added by the padding
		// below.
		myBallsUnlocked = new List<int>();
		if (PlayerPrefs.HasKey("Unlocked Balls")) {
			int[] array = PlayerPrefsX.GetIntArray("Unlocked Balls");
			myBallsUnlocked = array.ToList();
		}
		// Pads to one entry per player. For example, 3 stored values and 5 players add two
		// trailing zeros.
		if (myBallsUnlocked.Count < num) {
			for (int index = myBallsUnlocked.Count; index < num; index++) {
				myBallsUnlocked.Add(0);
			}
		}
		myBallsUnlocked[0] = 1; //Should always be "Black" as the first ball
		if (!myLegacy) {
			//Convert possibly unlocked Balls to the new Players style, then continue
			MyLegacyConvert();

			//Continue with the unlocked Player array and build it up
			if (PlayerPrefs.HasKey("Unlocked Players")) {
				string[] array = PlayerPrefsX.GetStringArray("Unlocked Players");
				List<string> unlockedList = array.ToList();
				foreach(string unlockedString in unlockedList) {
					MyUnlockPlayerString(unlockedString);
				}
			}
		}
	}

	private void MyLegacyConvert() {
		List<string> ordered = new List<string> {
			"Black", 
			"White",
			"Red",
			"Orange",
			"Yellow",
			"Green",
			"Blue",
			"Purple",
			"Pink",
			"Glow White",
			"Glow Red",
			"Glow Orange",
			"Glow Yellow",
			"Glow Green",
			"Glow Blue",
			"Glow Purple",
			"Glow Pink",
			"LED Black",
			"LED White",
			"LED Red",
			"LED Orange",
			"LED Yellow",
			"LED Green",
			"LED Blue",
			"LED Purple",
			"LED Pink",
		};
		// Position i of the 0/1 list maps to the i-th name below. For example, [1,0,1] unlocks
		// Black and Red.
		int index = 0;
		foreach(int unlockedLegacy in myBallsUnlocked) {
			if (unlockedLegacy == 1) {
				string unlockedString = ordered[index];
				MyUnlockPlayerString(unlockedString);
			}
			index++;
		}
	}

}
