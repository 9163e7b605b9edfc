/*
 * Easing functions in (t, start, change, duration) form, with callers normalizing t to [0,1].
 * Every function in the table returns start at t=0 and start+change at t=1; Elastic and Back
 * overshoot in between. A 21-slot delegate table maps tween type numbers to functions. Init must
 * fill it before TweenMotion is used, and LoadingScene does this in Awake. Only the Elastic
 * functions use duration, to set their oscillation period.
 */
using System;
using UnityEngine;

public class MotionTweener
{
	protected delegate float Tween(float t, float startValue, float deltaValue, float duration);
	/// <summary>
	/// The index is the tween type number: 0 linear, 1–10 ease-ins, 11–20 the matching ease-outs in
	/// the same order.
	/// </summary>
	protected static Tween[] _tweenFuncs = new Tween[21];
	
	public static void Init()
	{
		_tweenFuncs[0] = Linear;
		_tweenFuncs[1] = Elastic_EaseIn;
		_tweenFuncs[2] = Back_EaseIn;
		_tweenFuncs[3] = Quadratic_EaseIn;
		_tweenFuncs[4] = Exponential_EaseIn;
		_tweenFuncs[5] = Cubic_EaseIn;
		_tweenFuncs[6] = Circular_EaseIn;
		_tweenFuncs[7] = Bounce_EaseIn;
		_tweenFuncs[8] = Sinusoidal_EaseIn;
		_tweenFuncs[9] = Quintic_EaseIn;
		_tweenFuncs[10] = Quartic_EaseIn;
		
		_tweenFuncs[11] = Elastic_EaseOut;
		_tweenFuncs[12] = Back_EaseOut;
		_tweenFuncs[13] = Quadratic_EaseOut;
		_tweenFuncs[14] = Exponential_EaseOut;
		_tweenFuncs[15] = Cubic_EaseOut;
		_tweenFuncs[16] = Circular_EaseOut;
		_tweenFuncs[17] = Bounce_EaseOut;
		_tweenFuncs[18] = Sinusoidal_EaseOut;
		_tweenFuncs[19] = Quintic_EaseOut;
		_tweenFuncs[20] = Quartic_EaseOut;
	}
	
	public static float TweenMotion( int tweenType, float t, float startValue, float deltaValue, float duration )
	{
		// Types above 20 are clamped to 20, which is Quartic_EaseOut.
		if( tweenType > 20 )
		{
			tweenType = 20;
		}
		
		return _tweenFuncs[tweenType]( t, startValue, deltaValue, duration );
	}

    public static float Linear( float t, float startValue, float deltaValue, float duration) {
        // Example: t 0.25, start 2 and change 8 give 4.
        return deltaValue * t + startValue;
    }

    public static float Elastic_EaseIn( float t, float startValue, float deltaValue, float duration) {
		if( t==0.0f ) return startValue;
		if( t==1.0f ) return startValue + deltaValue;
		
		// Period p and phase s are in seconds, because t*duration turns normalized time back into
		// seconds; a 1 s duration gives p 0.3 s, about three oscillations.
		float p = duration * 0.3f;
		float a = deltaValue;
		float s = p / 4.0f;
		// t is shifted to t-1 in place, so the envelope 2^(10(t-1)) grows from about 0.001 to 1 as
		// the tween ends.
		return -(a * Mathf.Pow(2.0f,10.0f*(t-=1.0f)) * Mathf.Sin( (t*duration-s)*(2.0f*(float)Math.PI)/p )) + startValue;
    }

    public static float Elastic_EaseOut( float t, float startValue, float deltaValue, float duration) {
		if( t==0.0f ) return startValue;
		if( t==1.0f ) return startValue + deltaValue;		
		
		float p = duration * 0.3f;
		float a = deltaValue;
		float s = p / 4.0f;
		// The envelope 2^(-10t) decays, so the wobble around start+change dies out toward t=1.
		return a * Mathf.Pow(2.0f,-10.0f*t) * Mathf.Sin( (t*duration-s)*(2.0f*(float)Math.PI)/p ) + deltaValue + startValue;
    }

    public static float Elastic_EaseInOut( float t, float startValue, float deltaValue, float duration) {
		if( t==0.0f ) return startValue;
		if( (t/2.0f)==2.0f ) return startValue + deltaValue;		
		
		float p = duration * (0.3f * 1.5f);
		float a = deltaValue;
		float s = p / 4.0f;

		if( t < 1.0f ) return -.5f * (a * Mathf.Pow(2.0f,10.0f*(t-=1.0f)) * Mathf.Sin( (t*duration-s)*(2.0f*(float)Math.PI)/p ) + startValue);
		return (a * Mathf.Pow(2.0f,-10.0f*(t-=1.0f)) * Mathf.Sin( t*duration-s )*(2.0f*(float)Math.PI)/p)*.5f + deltaValue + startValue;
    }

    public static float Back_EaseIn( float t, float startValue, float deltaValue, float duration) {
		float s = 1.70158f;
		// s = 1.70158 makes the curve first dip below start by about 10% of the change (near t
		// 0.42) before rising to start+change.
		return deltaValue*(t)*t*((s+1)*t - s) + startValue;
    }

    public static float Back_EaseOut( float t, float startValue, float deltaValue, float duration) {
		float s = 1.70158f;
		// t is reused as t-1; the curve overshoots start+change by about 10% and settles back at
		// t=1.
		return deltaValue*((t=t-1)*t*((s+1)*t + s) + 1) + startValue;
    }

    public static float Back_EaseInOut( float t, float startValue, float deltaValue, float duration) {
		float s = 1.70158f;
		if( (t/2.0f) < 1.0f ) return deltaValue*0.5f*(t*t*(((s*=(1.525f))+1)*t - s)) + startValue;
		return deltaValue*0.5f*((t-=2)*t*(((s*=(1.525f))+1)*t + s) + 2) + startValue;
    }

    public static float Quadratic_EaseIn( float t, float startValue, float deltaValue, float duration) {
        return deltaValue * t * t + startValue;
    }

    public static float Quadratic_EaseOut( float t, float startValue, float deltaValue, float duration) {
        // Example: t 0.5 gives -c*0.5*(-1.5) = 0.75c, ahead of linear.
        return -deltaValue * t * (t - 2) + startValue;
    }

    public static float Exponential_EaseIn( float t, float startValue, float deltaValue, float duration) {
        // Without the t==0 case, 2^(10(t-1)) at t=0 would leave about 0.001 of the change.
        return (t == 0.0f) ? startValue : deltaValue * Mathf.Pow(2, 10 * (t - 1)) + startValue;
    }

    public static float Exponential_EaseOut( float t, float startValue, float deltaValue, float duration) {
        // The t==1 case makes the end exact; otherwise 1-2^-10 would stop about 0.001 short.
        return (t == 1.0f) ? startValue + deltaValue : deltaValue * (float)(-Mathf.Pow(2, -10 * t) + 1) + startValue;
    }

    public static float Cubic_EaseIn( float t, float startValue, float deltaValue, float duration) {
        return deltaValue * t * t * t + startValue;
    }

    public static float Cubic_EaseOut( float t, float startValue, float deltaValue, float duration) {
        // t is reused as t-1, so (t-1)^3+1 runs from 0 to 1; t 0.5 gives 0.875.
        return deltaValue * ((t = t - 1) * t * t + 1) + startValue;
    }

    public static float Circular_EaseIn( float t, float startValue, float deltaValue, float duration) {
        // A quarter circle; t outside [0,1] would make the square root NaN, and both callers clamp
        // t first.
        return -deltaValue * (Mathf.Sqrt(1 - t * t) - 1) + startValue;
    }

    public static float Circular_EaseOut( float t, float startValue, float deltaValue, float duration) {
        return deltaValue * Mathf.Sqrt(1 - (t = t - 1) * t) + startValue;
    }

    public static float Bounce_EaseIn( float t, float startValue, float deltaValue, float duration) {
        // Time-reversed Bounce_EaseOut: evaluating at 1-t with start 0 and subtracting from the
        // change gives bounces that grow toward the end.
        return deltaValue - Bounce_EaseOut(1-t, 0, deltaValue, duration) + startValue;
    }

    public static float Bounce_EaseOut( float t, float startValue, float deltaValue, float duration) {

        // Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75; each arc after the first
        // touches 1 at its edges and dips in the middle, e.g. to 0.75 of the change at t =
        // 1.5/2.75.
        if ((t) < (1/2.75f)) {
			return deltaValue*(7.5625f*t*t) + startValue;
		} else if (t < (2/2.75f)) {
			return deltaValue*(7.5625f*(t-=(1.5f/2.75f))*t + .75f) + startValue;
		} else if (t < (2.5f/2.75f)) {
			return deltaValue*(7.5625f*(t-=(2.25f/2.75f))*t + .9375f) + startValue;
		} else {
			return deltaValue*(7.5625f*(t-=(2.625f/2.75f))*t + .984375f) + startValue;
		}
    }

    public static float Sinusoidal_EaseIn( float t, float startValue, float deltaValue, float duration) {
        // 1 - cos(t·π/2) runs from 0 to 1; t 0.5 gives about 0.293 of the change.
        return -deltaValue * Mathf.Cos(t * ((float)Math.PI / 2)) + deltaValue + startValue;
    }

    public static float Sinusoidal_EaseOut( float t, float startValue, float deltaValue, float duration) {
        // sin(t·π/2): t 0.5 gives about 0.707 of the change.
        return deltaValue * Mathf.Sin(t * ((float)Math.PI / 2)) + startValue;
    }

    public static float Quintic_EaseIn( float t, float startValue, float deltaValue, float duration) {
        return deltaValue * t * t * t * t * t + startValue;
    }

    public static float Quintic_EaseOut( float t, float startValue, float deltaValue, float duration) {
        return deltaValue * ((t = t - 1) * t * t * t * t + 1) + startValue;
    }

    public static float Quartic_EaseIn( float t, float startValue, float deltaValue, float duration) {
        return deltaValue * t * t * t * t + startValue;
    }

    public static float Quartic_EaseOut( float t, float startValue, float deltaValue, float duration) {
        // Equals 1-(t-1)^4 of the change; t 0.5 gives 0.9375.
        return -deltaValue * ((t = t - 1) * t * t * t - 1) + startValue;
    }
}
