/*
 * Turns off keyboard autorotation and fills the MotionTweener table that every tween lookup needs.
 * It then starts loading _sceneToLoad asynchronously at high background priority.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
	public string _sceneToLoad;
	protected AsyncOperation _async;
	
	void Awake()
	{
    	iPhoneKeyboard.autorotateToPortrait = false;
    	iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        
        MotionTweener.Init();
	}
	
	// Use this for initialization
	void Start ()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		_async = Application.LoadLevelAsync( _sceneToLoad );
	}
}
