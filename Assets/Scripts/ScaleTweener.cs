/*
 * Tweens the object's scale from _startScale to the scale it had at Start, over _duration seconds
 * of game time on a MotionTweener curve, then stops writing it.
 */
using UnityEngine;

public class ScaleTweener : MonoBehaviour
{
	public Vector3 _startScale;
	public float _duration;
	public int _tweenType;
	
	protected float _startTime;	
	protected Transform _TM;
	protected Vector3 _deltaScale;
	
    void Start()
    {
    	_startTime = Time.time;
        _TM = transform;
        Vector3 endScale = _TM.localScale;
        // The authored transform scale is the end value, so _startScale only sets where the growth
        // begins.
        _deltaScale = endScale-_startScale;
    }
    
    void Update()
    {
        float t = Time.time-_startTime;
        if( t-Time.deltaTime < _duration )	// to the first frame at or past the end
        {
            // Clamping puts the last pass exactly at the end scale. For example, with duration 1,
            // a frame at 1.01 s after one at 0.98 s still runs, with t clamped to 1.
            t = Mathf.Clamp01( t/_duration );
            Vector3 scale = _TM.localScale;
            scale.x = MotionTweener.TweenMotion( _tweenType,
                                t, _startScale.x, _deltaScale.x, _duration );
            scale.y = MotionTweener.TweenMotion( _tweenType,
                                t, _startScale.y, _deltaScale.y, _duration );
            scale.z = MotionTweener.TweenMotion( _tweenType,
                                t, _startScale.z, _deltaScale.z, _duration );
            _TM.localScale = scale;
        }
   }
}
