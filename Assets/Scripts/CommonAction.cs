/*
 * Static helpers shared by the scene scripts: guarded destruction, clock-style time text, random
 * integers and jittered positions, facing from a direction, and prefab instantiation with
 * parenting or scaling.
 */
using UnityEngine;
using System;

public class CommonAction
{
	public static void SafeDestroy( GameObject obj )
	{
		// Unity's bool conversion also treats an already-destroyed object as false, so repeated
		// calls are harmless.
		if( obj )
		{
			GameObject.Destroy( obj );
		}
	}
	
	public static string GetTimeString( int timeSecond )
	{
		// Example: 3725 s gives second 5, minute 62, hour 1 and then minute 2, so "01 : 02 : 05";
		// under an hour only "MM : SS" is returned.
		int second = timeSecond % 60;
		int minute = timeSecond/60;
		int hour = minute/60;
		minute -= hour*60;
		
		string minStr = minute.ToString();
		string secStr = second.ToString();
		if( minute < 10 )
		{
			minStr = "0" + minStr;
		}
		if( second < 10 )
		{
			secStr = "0" + secStr;
		}
		
		if( hour > 0 )
		{
			string hourStr = hour.ToString();
			if( hour < 10 )
			{
				hourStr = "0" + hourStr;
			}
			return hourStr + " : " + minStr + " : " + secStr;
		}
		else
		{
			return minStr + " : " + secStr;
		}
	}

	public static int RandomValue( int from, int to )
	{
		// Scaling by the span plus 0.99 and truncating makes both ends reachable. For example,
		// from 2 to 4 multiplies by 2.99, giving 2, 3 or 4; Random.value of 1.0 still truncates to
		// 2.99 → 4.
		int num = (int)(UnityEngine.Random.value * (to-from+0.99f));
		num += from;
		return num;
	}
	
	public static Vector3 GetVariedPos( Vector3 basePos, Vector3 variation )
	{
		Vector3 outPos = basePos;
		// Each axis moves by up to half its variation either way; variation (2,0,0) shifts x
		// within ±1 and leaves y and z.
		outPos.x += (UnityEngine.Random.value-0.5f) * variation.x;
		outPos.y += (UnityEngine.Random.value-0.5f) * variation.y;
		outPos.z += (UnityEngine.Random.value-0.5f) * variation.z;
		return outPos;
	}
	
	public static void SetRotationByPos( Vector3 basePos, Vector3 destPos, Transform tm )
	{
		Vector3 velocity = destPos - basePos;
		// Flattening y keeps only the horizontal heading. The yaw that turns +Z toward it replaces
		// the current y angle, while the x and z Euler angles are kept.
		velocity.y = 0;
		Quaternion quat = Quaternion.FromToRotation( new Vector3(0,0,1), velocity );
		Vector3 rot = tm.rotation.eulerAngles;
		tm.rotation = Quaternion.Euler( rot.x, quat.eulerAngles.y, rot.z );
	}

	public static void RotateOnVelocity( Transform tm, Vector3 vVelocity )
	{
		// Vector3.Angle is unsigned (0 to 180), so the sign comes from y. For example, velocity
		// (1,-1,0) gives -45 degrees about z, pointing local +X along the velocity; x and y angles
		// are reset to 0.
		float fAngle = Vector3.Angle( vVelocity, new Vector3(1,0,0) );
		if( vVelocity.y < 0 )
		{
			fAngle = -fAngle;
		}
		tm.localEulerAngles = new Vector3( 0, 0, fAngle );
	}

	public static GameObject CreateGameObjectAndAttach( GameObject prefab, GameObject parent )
	{
		// A null prefab returns null; parent must be non-null. After parenting, the prefab root's
		// own position, rotation and scale are reapplied as offsets from the parent.
		if( prefab == null )
			return null;

		GameObject obj = (GameObject)GameObject.Instantiate( prefab );
		Transform objTM = obj.transform;
		objTM.parent = parent.transform;
		Transform prefabTM = prefab.transform;
		objTM.localPosition = prefabTM.localPosition;
		objTM.localRotation = prefabTM.localRotation;
		objTM.localScale = prefabTM.localScale;
		return obj;
	}
	
	public static GameObject CreateGameObjectToCamera( GameObject prefab )
	{
		// Camera.main must exist; parenting to it makes the object follow the camera.
		return CreateGameObjectAndAttach( prefab, Camera.main.gameObject );
	}
	
	public static GameObject CreateGameObject( GameObject prefab, Vector3 destPos, float size )
	{
		GameObject obj = (GameObject)GameObject.Instantiate( prefab, destPos, Quaternion.identity );
		Vector3 scale = obj.transform.localScale;
		// size multiplies the prefab's scale; for example, (2,2,2) with size 0.5 gives (1,1,1).
		// The Transform overload below replaces the scale instead.
		obj.transform.localScale = scale*size;
		return obj;
	}
	
	public static GameObject CreateGameObject( GameObject prefab, Transform parentTM, float size )
	{
		GameObject obj = (GameObject)GameObject.Instantiate( prefab );
		Transform objTM = obj.transform;
		objTM.parent = parentTM;
		// The prefab's world position becomes the local offset under parentTM, and the scale is
		// set to size outright rather than multiplied.
		objTM.localPosition = prefab.transform.position;
		objTM.localScale = new Vector3(size,size,size);
		return obj;
	}
	
	public static GameObject CreateGameObject( GameObject prefab )
	{
		GameObject obj = (GameObject)GameObject.Instantiate( prefab );
		
		Transform objTM = obj.transform;
		Transform prefabTM = prefab.transform;
		objTM.position = prefabTM.position;
		objTM.rotation = prefabTM.rotation;
		objTM.localScale = prefabTM.localScale;
		
		return obj;
	}	
}
