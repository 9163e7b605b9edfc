/*
 * Plays a chain of tweens from _anims on its own transform and on a material colour, then destroys
 * the object after a lifetime counted from Awake. Start picks _startAnimIndex; each time the
 * running Animator finishes, that entry's _relayAnimIndex picks the next one. An out-of-range
 * index such as -1 ends the chain, and a relay pointing back to an earlier entry repeats until
 * destruction.
 */
using UnityEngine;

public class GameObjAnimator1 : MonoBehaviour, AnimTarget
{
	public int _startAnimIndex;
	public float _gameObjDestroyTime;
	public AnimParam1[] _anims;
	public Material _animMaterial;
	
	protected Vector3 _basePos;
	protected Vector3 _baseRot;
	protected Vector3 _baseScale;
	
	protected Transform _TM;
	protected GameObject _gameObj;

	protected float _startTime;	
	protected Animator _animator;
	protected AnimParam1	_curAnim;
	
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
		SetCurAnimator( _startAnimIndex );
		// Applying the first frame now shows the tween's start value before the object is first
		// rendered; for example, a "from" position tween appears at its offset at once.
		if( _animator != null )
		{
			_animator.Update();
		}
	}
	
	public void SetCurAnimator( int index )
	{
		// Out-of-range indices, including the default relay -1, stop the chain.
		if( index >= 0 && index < _anims.Length )
		{
			if( _animator != null )
			{
				_animator.OnDestroy();
				_animator = null;
			}
			
			_curAnim = _anims[index];
			_animator = _curAnim.CreateAnimator( this );
		}
		else
		{
			_animator = null;
			_curAnim = null;
		}
	}
	
	/// <summary>
	/// Shader property name used both for reading and for writing the colour.
	/// </summary>
	public string _colorName = "_Color";
	
	// Update is called once per frame
	void Update ()
	{
		if( _animator != null )
		{
			_animator.Update();
			if( !_animator.IsActive )
			{
				// The relay index is read before the finished animator is dropped; the next
				// animator's clock starts when SetCurAnimator builds it.
				int nextAnimIndex = _curAnim._relayAnimIndex;
				_animator.OnDestroy();
				_animator = null;
				
				SetCurAnimator( nextAnimIndex );
			}
		}
		
		float dtTime = Time.time-_startTime;
		if( dtTime >= _gameObjDestroyTime )
		{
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
	
	public void SetAnimColor( Color col )
	{
		// Writes to the referenced Material instance, so every renderer using that instance
		// changes colour.
		if( _animMaterial != null )
		{
			_animMaterial.SetColor( _colorName, col );
		}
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
		// Falls back to white when no material is set; AnimParam's colour tween starts from
		// _color1, not from this value.
		if( _animMaterial != null )
		{
			return _animMaterial.GetColor(_colorName);
		}
		else
		{
			return Color.white;	
		}
	}
}
