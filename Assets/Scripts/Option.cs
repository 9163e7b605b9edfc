/*
 * Holds the four game options as static flags shared by all scripts and persists them in
 * PlayerPrefs as 1 or 0, loading them when the object wakes. Missing keys default to on, except
 * life count, which defaults to off.
 */
using UnityEngine;

[System.Serializable]
public class Option : MonoBehaviour 
{
public static bool bgmON = true;
public static bool soundON = true;
public static bool bloodON = true;
public static bool lifeCountON;
	
public static void Load()
{
	bgmON = PlayerPrefs.GetInt("BGM_ON",1) == 1;
	soundON = PlayerPrefs.GetInt("Sound_ON",1) == 1;
	lifeCountON = PlayerPrefs.GetInt("LifeCount_ON",0) == 1;
	bloodON = PlayerPrefs.GetInt("Blood_ON",1) == 1;
}
	
public static void Save()
{
	PlayerPrefs.SetInt("BGM_ON",bgmON == true ? 1 : 0);
	PlayerPrefs.SetInt("Sound_ON",soundON == true ? 1 : 0);
	PlayerPrefs.SetInt("LifeCount_ON",lifeCountON == true ? 1 : 0);
	PlayerPrefs.SetInt("Blood_ON",bloodON == true ? 1 : 0);
}

///////////////////////
//messages of MonoBehaviour
///////////////////////
public virtual void Awake()
{
	Load();
}
}
