using UnityEngine;
[System.Serializable]
public class MobInfo {
	public int minStage;
	public int maxStage;
	public string filename;
	public GameObject prefab;
	public MobInfo(int minStage1, int maxStage1, string filename1){
		minStage = minStage1; maxStage = maxStage1; filename = filename1;
	}
}
