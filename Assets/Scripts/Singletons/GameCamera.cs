/*
 * Moves the camera after the player on each physics step. A look-ahead offset eases toward the
 * side the player faces. The position is then clamped so the view stays between minX and maxX, and
 * a vertical shake decays in steps. Awake caches the transform, view width and starting height
 * that FixedUpdate relies on.
 */
using UnityEngine;

[System.Serializable]
public class GameCamera : MonoBehaviour {
	public static GameCamera instance;
	
	public float springness= 4.0f;
	public float curOffset=0;
	
	protected float viewWidth;
	protected float minX;
	protected float maxX;
	
	protected Transform transformObj;
	
	protected float orgPosY;
	protected float shakeDistance;
	protected float shakeDamping;
		
	public virtual Transform GetTransform(){
		return transformObj;
	}

	public virtual void SetMinMax(float min, float max){
		minX = min;
		maxX = max;
	}

	public virtual void StartShake(float shakeDist,float damping){
		// A new shake is ignored while one is still running, meaning shakeDistance is not zero.
		if( shakeDistance == 0 ){
			shakeDistance = shakeDist;
			shakeDamping = damping;
		}
	}

	public virtual void Awake(){
		instance = this;		
		transformObj = this.transform;
		
		// viewWidth is half the visible width of the orthographic view, slightly widened, and
		// serves as the margin kept from minX and maxX.
		viewWidth = Camera.main.orthographicSize * Camera.main.aspect * 1.07f;
		
		orgPosY = transformObj.position.y;
	}
	
	public virtual void FixedUpdate(){
		PlayerChar playerChar = PlayerChar.instance;
		if ( playerChar == null) return;
		
		float goalOffset = 0;
		if( playerChar.IsLeftDir() ) goalOffset = -0.75f;
		else goalOffset = 0.75f;
		
		if( curOffset != goalOffset ){
		 	// Each step closes springness*deltaTime of the gap, e.g. 4*0.02 = 8%, so the offset
		 	// nears ±0.75 gradually.
		 	curOffset = Mathf.Lerp( curOffset, goalOffset, springness* Time.deltaTime );
		}
		
		float goalPosX = playerChar.GetTransform().position.x + curOffset;
		
		Vector3 camPos = transformObj.position;
		camPos.x = goalPosX;
		transformObj.position=camPos;
		
		// Only one side is corrected per step, so with a range narrower than twice viewWidth the
		// view can still cross the other bound.
		if( transformObj.position.x - viewWidth < minX ){//don't overlap with minX
			float tmpX = minX + viewWidth;
			Vector3 tmpPos = transformObj.position;
			tmpPos.x = tmpX;
			transformObj.position = tmpPos;
		}else if( transformObj.position.x + viewWidth > maxX ){
			float tmpX =  maxX - viewWidth;
			Vector3 tmpPos = transformObj.position;
			tmpPos.x = tmpX;
			transformObj.position = tmpPos;
		}
		
		if( shakeDistance != 0 ){
			float tmpY =  orgPosY + shakeDistance;
			Vector3 tmpPos = transformObj.position;
			tmpPos.y = tmpY;
			transformObj.position = tmpPos;
	
			// The offset flips sign and shrinks each step, e.g. 0.2, -0.1, 0.05 with damping 0.5,
			// until it drops below 0.0001.
			shakeDistance = -shakeDistance * shakeDamping;
	
			if( Mathf.Abs(shakeDistance) < 0.0001f ){
				tmpY =  orgPosY ;
				tmpPos = transformObj.position;
				tmpPos.y = tmpY;
				transformObj.position = tmpPos;
				
				shakeDistance =0;
			}
		}
	}
}
