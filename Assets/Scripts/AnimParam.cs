/*
 * Serializable settings for one tween, turned into a concrete Animator for a given AnimTarget.
 * CreateAnimator reads the target's base position, rotation or scale, puts _deltaValue1 on one
 * end, and passes the start value plus the start-to-end change to the matching Animator subclass.
 * Colour tweens ignore the base and run from _color1 to _color2.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimParam
{
	/// <summary>
	/// Index into MotionTweener's table: 0 linear, 1–10 ease-ins, 11–20 ease-outs; higher values
	/// clamp to 20.
	/// </summary>
	public int _tweenType;
	public float _startDelay;
	public float _duration;
	
	public Vector3 _deltaValue1;
	public Color _color1;
	public Color _color2;
	
	public AnimType _animType;
	/// <summary>
	/// Only ANIM_TO_DELTAVALUE1 makes a transform tween move away from the base; any other value,
	/// including ANIM_COLOR1_TO_COLOR2, runs from base+delta back to base. Colour tweens ignore
	/// this field.
	/// </summary>
	public AnimType1 _animType1 = AnimType1.ANIM_TO_DELTAVALUE1;
	
	public enum AnimType {
		POSITION,
		ROTATION,
		SCALE,
		MATERIAL_COLOR,
	}
	
	public enum AnimType1 {
		ANIM_FROM_DELTAVALUE1,
		ANIM_TO_DELTAVALUE1,
		ANIM_COLOR1_TO_COLOR2,
	}
	
	public Animator CreateAnimator( AnimTarget animTarget )
	{
		Animator animator = null;
		
		if( _animType == AnimType.POSITION )
		{
			Vector3 basePos = animTarget.GetBasePos();
			// Example: base (0,0,0) and delta (0,2,0) in "from" mode give start (0,2,0) and change
			// (0,-2,0); in "to" mode, start (0,0,0) and change (0,2,0).
			Vector3 startPos = basePos + _deltaValue1;
			Vector3 endPos = basePos;
			if( _animType1 == AnimType1.ANIM_TO_DELTAVALUE1 )
			{
				startPos = basePos;
				endPos = basePos + _deltaValue1;
			}
			animator = new PositionAnimator( animTarget,
					_tweenType, _duration, startPos, endPos-startPos);
		}
		else if( _animType == AnimType.ROTATION )
		{
			Vector3 baseRot = animTarget.GetBaseRot();
			Vector3 startRot = baseRot + _deltaValue1;
			Vector3 endRot = baseRot;
			if( _animType1 == AnimType1.ANIM_TO_DELTAVALUE1 )
			{
				startRot = baseRot;
				endRot = baseRot + _deltaValue1;
			}
			animator = new RotationAnimator( animTarget,
					_tweenType, _duration, startRot, endRot-startRot);
		}
		else if( _animType == AnimType.SCALE )
		{
			Vector3 baseScale = animTarget.GetBaseScale();
			Vector3 startScale = baseScale + _deltaValue1;
			Vector3 endScale = baseScale;
			if( _animType1 == AnimType1.ANIM_TO_DELTAVALUE1 )
			{
				startScale = baseScale;
				endScale = baseScale + _deltaValue1;
			}
			animator = new ScaleAnimator( animTarget,
					_tweenType, _duration, startScale, endScale-startScale );
		}
		else if( _animType == AnimType.MATERIAL_COLOR )
		{
			animator = new ColorAnimator( animTarget,
					_tweenType, _duration, _color1, _color2-_color1 );
		}
		
		// GameObjAnimator replaces this delay for its start tween with its own _startAnimDelay.
		animator.Delay = _startDelay;
		return animator;
	}
}
