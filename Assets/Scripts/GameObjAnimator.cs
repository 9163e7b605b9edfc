/*
 * Plays a start tween when the object appears, an end tween later, and destroys the object after a
 * set lifetime. The age that schedules these steps is counted from Awake. The transform captured
 * in Awake is the base that AnimParam offsets from. Update drives one Animator at a time, so the
 * end tween begins only after the start tween has finished and _endAnimStartTime has passed.
 */
using UnityEngine;

public class GameObjAnimator : MonoBehaviour, AnimTarget
{
	public AnimParam _startAnim;
	public float _startAnimDelay;
	public AnimParam _endAnim;
	public float _endAnimStartTime;
	public float _gameObjDestroyTime;
	
	protected Vector3 _basePos;
	protected Vector3 _baseRot;
	protected Vector3 _baseScale;
	
	protected Transform _TM;
	protected GameObject _gameObj;

	protected float _startTime;	
	protected Animator _animator;
	protected bool _endAnimStarted;
	
	void Awake()
	{
		_TM = transform;
		_gameObj = gameObject;
		_basePos = _TM.localPosition;
		_baseRot = _TM.localRotation.eulerAngles;
		_baseScale = _TM.localScale;
		
		_startTime = Time.time;
	}
	
	// Use this for initialization
	void Start ()
	{
		_animator = _startAnim.CreateAnimator( this );
		// Overrides the AnimParam's own _startDelay with this component's value.
		_animator.Delay = _startAnimDelay;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( _animator != null )
		{
			_animator.Update();
			if( !_animator.IsActive )
			{
				_animator.OnDestroy();
				_animator = null;
			}
		}
		
		// Game-time age since Awake. The Animators count real time, so a zero time scale holds
		// back the end tween and destruction but not a running tween.
		float dtTime = Time.time-_startTime;
		if( dtTime >= _endAnimStartTime )
		{
			// If the start tween is still running past _endAnimStartTime, the end tween waits for
			// it; _endAnimStarted keeps it from being created again after it finishes.
			if( _animator == null && !_endAnimStarted )
			{
				_animator = _endAnim.CreateAnimator( this );
				_endAnimStarted = true;
			}
		}
		
		if( dtTime >= _gameObjDestroyTime )
		{
			// The lifetime counts from Awake whether or not the end tween has finished.
			CommonAction.SafeDestroy( _gameObj );
		}
	}
	
	public void SetAnimPos( Vector3 pos )
	{
		_TM.localPosition = pos;
	}
	
	public void SetAnimRot( Vector3 rot )
	{
		_TM.localRotation = Quaternion.Euler(rot);
	}
	
	public void SetAnimScale( Vector3 scale )
	{
		_TM.localScale = scale;
	}
	
	/// <summary>
	/// Colour tweens have no visible effect on this component.
	/// </summary>
	public void SetAnimColor( Color col )
	{
	}
	
	public Vector3 GetBasePos()
	{
		return _basePos;
	}
	
	public Vector3 GetBaseRot()
	{
		return _baseRot;
	}
	
	public Vector3 GetBaseScale()
	{
		return _baseScale;
	}
	
	public Color GetBaseColor()
	{
		return Color.white;
	}
}
