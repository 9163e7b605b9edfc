/*
 * Mob record holding a stage range, file name and prefab; the constructor sets all but the prefab.
 */
using UnityEngine;
[System.Serializable]
public class MobInfo {
	public int minStage;
	public int maxStage;
	public string filename;
	public GameObject prefab;
	public MobInfo(int minStage, int maxStage, string filename){
		this.minStage = minStage; this.maxStage = maxStage; this.filename = filename;
	}
}
