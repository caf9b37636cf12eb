/*
 * Builds a save file path under Unity's persistent data folder and creates the player data object
 * it holds.
 */
using UnityEngine;

public class MySaveManager {

	public MyPlayerData myPlayerData;

	protected string savePath;

	public MySaveManager () {
		savePath = Application.persistentDataPath + "/save.dat";
		myPlayerData = new MyPlayerData();
	}

	public void MySaveDataToDisk() {
	}

	public void MyLoadDataFromDisk() {
	}

	public void MyLegacySave() {
	}

	public void MyLegacyLoad() {
	}

}
