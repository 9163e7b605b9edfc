/*
 * Time-driven tweens that write values into an AnimTarget. The base class records a start time at
 * construction, plus delay and duration; each Update maps elapsed time to t in [0,1] and hands it
 * to Animate. The subclasses tween each component through MotionTweener and push the result to the
 * target. The owner calls Update every frame and drops the animator once IsActive turns false.
 */
using UnityEngine;

public class Animator {
	protected AnimTarget _animTarget;
	
	protected int _tweenType;
	protected float _duration;
	protected float _delay;
	protected float _startTime;
	protected bool _useRealTime = true;
	
	/// <summary>
	/// The start time is taken here, so delay and duration count from construction, not from the
	/// first Update; _useRealTime is already true from its initializer, so real time since startup
	/// is recorded.
	/// </summary>
	public Animator(AnimTarget target, int tweenType, float duration)
	{
		_animTarget = target;
		
		_tweenType = tweenType;
		_duration = duration;
		if( _useRealTime )
		{
			_startTime = Time.realtimeSinceStartup;
		}
		else
		{
			_startTime = Time.time;
		}
	}
	
	public AnimTarget AnimTarget {
		get { return _animTarget; }
	}

	public float Delay {
		get { return _delay; }
		set { _delay = value; }
	}
	
	/// <summary>
	/// Stays true until delay plus duration has elapsed; for example, delay 0.5 and duration 1 keep
	/// it active for 1.5 seconds.
	/// </summary>
	public bool IsActive {
		get {
			if( _useRealTime )
			{
				return ((Time.realtimeSinceStartup-_startTime) < (_duration+_delay));
			}
			else
			{
				return ((Time.time-_startTime) < (_duration+_delay));
			}
		}
	}

	public bool useRealTime {
		get {
			return _useRealTime;
		}
		set {
			if( _useRealTime != value )
			{
				// keep the time already passed, counted on the other clock
				float shift = Time.realtimeSinceStartup - Time.time;
				// Example: real time 10, game time 8 and start 7 on the game clock (1 s elapsed)
				// become start 9 on the real clock, still 1 s elapsed.
				_startTime += value ? shift : -shift;
			}
			_useRealTime = value;
		}
	}

	public virtual void Update()
	{
		float t = Time.realtimeSinceStartup;
		if( !_useRealTime )
		{
			t = Time.time;
		}
		// t is the elapsed time past the delay as a fraction of duration, clamped to [0,1]. For
		// example, delay 0.5, duration 2 and 1.5 s elapsed give t = 0.5. During the delay t stays
		// 0, so the target shows the start value.
		t = t - _startTime - _delay;
		t /= _duration;
		if( t < 0 )
		{
			t = 0;
		}
		else if( t > 1 )
		{
			t = 1;
		}
		
		Animate( t );
	}
	
	public virtual void Animate( float t )
	{
	}
	
	public virtual void OnDestroy()
	{
	}
}

/// <summary>
/// Tweens local position axis by axis, from _startPos by _deltaPos.
/// </summary>
public class PositionAnimator : Animator {
	protected Vector3 _startPos;
	protected Vector3 _deltaPos;
	/// <summary>
	/// A result buffer reused every frame; each component is overwritten before SetAnimPos.
	/// </summary>
	protected Vector3 _posResult = new Vector3(0,0,0);
	
	public PositionAnimator( AnimTarget target, int tweenType,
					float duration, Vector3 startPos, Vector3 deltaPos)
	:base(target,tweenType,duration)
	{
		_startPos = startPos;
		_deltaPos = deltaPos;
	}
	
	/// <summary>
	/// t is already normalized; _duration is passed along, but of the tween functions only the
	/// Elastic ones use it.
	/// </summary>
	public override void Animate (float t)
	{
		_posResult.x = MotionTweener.TweenMotion( 
							_tweenType, t, _startPos.x, _deltaPos.x, _duration );
		_posResult.y = MotionTweener.TweenMotion( 
							_tweenType, t, _startPos.y, _deltaPos.y, _duration );
		_posResult.z = MotionTweener.TweenMotion( 
							_tweenType, t, _startPos.z, _deltaPos.z, _duration );
		_animTarget.SetAnimPos( _posResult );
	}
	
	public override void OnDestroy()
	{
	}
}

/// <summary>
/// Interpolating Euler angles component-wise lets a change such as 360 on y spin a full turn; the
/// target converts the angles to a quaternion only when applying them.
/// </summary>
public class RotationAnimator : Animator {
	protected Vector3 _startRot;
	protected Vector3 _deltaRot;
	protected Vector3 _rotResult = new Vector3(0,0,0);
	
	public RotationAnimator( AnimTarget target, int tweenType,
					float duration, Vector3 startRot, Vector3 deltaRot)
	:base(target,tweenType,duration)
	{
		_startRot = startRot;
		_deltaRot = deltaRot;
	}
	
	public override void Animate (float t)
	{
		_rotResult.x = MotionTweener.TweenMotion( 
							_tweenType, t, _startRot.x, _deltaRot.x, _duration );
		_rotResult.y = MotionTweener.TweenMotion( 
							_tweenType, t, _startRot.y, _deltaRot.y, _duration );
		_rotResult.z = MotionTweener.TweenMotion( 
							_tweenType, t, _startRot.z, _deltaRot.z, _duration );
		_animTarget.SetAnimRot( _rotResult );
	}
	
	public override void OnDestroy()
	{
	}
}

/// <summary>
/// Same per-axis scheme, applied to local scale.
/// </summary>
public class ScaleAnimator : Animator {
	protected Vector3 _startScale;
	protected Vector3 _deltaScale;
	protected Vector3 _scaleResult = new Vector3(0,0,0);
	
	public ScaleAnimator( AnimTarget target, int tweenType,
					float duration, Vector3 startScale, Vector3 deltaScale)
	:base(target,tweenType,duration)
	{
		_startScale = startScale;
		_deltaScale = deltaScale;
	}
	
	public override void Animate (float t)
	{
		_scaleResult.x = MotionTweener.TweenMotion( 
							_tweenType, t, _startScale.x, _deltaScale.x, _duration );
		_scaleResult.y = MotionTweener.TweenMotion( 
							_tweenType, t, _startScale.y, _deltaScale.y, _duration );
		_scaleResult.z = MotionTweener.TweenMotion( 
							_tweenType, t, _startScale.z, _deltaScale.z, _duration );
		_animTarget.SetAnimScale( _scaleResult );
	}
	
	public override void OnDestroy()
	{
	}
}

/// <summary>
/// Tweens all four channels, alpha included, from _startColor by _deltaColor; Back and Elastic
/// curves can push channels outside 0..1 mid-tween.
/// </summary>
public class ColorAnimator : Animator {
	protected Color _startColor;
	protected Color _deltaColor;
	protected Color _colorResult = new Color(0,0,0,0);
	
	public ColorAnimator( AnimTarget target, int tweenType,
					float duration, Color startColor, Color deltaColor)
	:base(target,tweenType,duration)
	{
		_startColor = startColor;
		_deltaColor = deltaColor;
	}
	
	public override void Animate (float t)
	{
		_colorResult.r = MotionTweener.TweenMotion( 
							_tweenType, t, _startColor.r, _deltaColor.r, _duration );
		_colorResult.g = MotionTweener.TweenMotion( 
							_tweenType, t, _startColor.g, _deltaColor.g, _duration );
		_colorResult.b = MotionTweener.TweenMotion( 
							_tweenType, t, _startColor.b, _deltaColor.b, _duration );
		_colorResult.a = MotionTweener.TweenMotion( 
							_tweenType, t, _startColor.a, _deltaColor.a, _duration );
		_animTarget.SetAnimColor( _colorResult );
	}
	
	public override void OnDestroy()
	{
	}
}
