/*
 * Cycles through _targetObjects, showing one at a time and switching every _durationPerOnce
 * seconds of real time, either in order or at random.
 */
using System;
using UnityEngine;

public class VisibleSwitch : MonoBehaviour
{
	public GameObject[] _targetObjects;
	public float _durationPerOnce;
	public bool _randomSelect;
	
	protected uint _curIndex;
	protected float _lastSwitchTime;
	
	void Start() {
		HideAll();
		Select();
		ShowCurObj();
	}
	
	protected void HideAll()
	{
		foreach( GameObject obj in _targetObjects )
		{
			obj.SetActiveRecursively( false );
		}
	}

	protected void ShowCurObj()
	{
		if( _curIndex < _targetObjects.Length )
		{
			GameObject obj = _targetObjects[_curIndex];
			obj.SetActiveRecursively( true );
		}
	}

	protected void Select()
	{
		if( _randomSelect )
		{
			uint lastIndex = _curIndex;
			_curIndex = (uint)UnityEngine.Random.Range(0,_targetObjects.Length);
			// A repeated index gets only one reroll, so a repeat becomes less likely but can still
			// happen.
			if( lastIndex == _curIndex )
			{
				_curIndex = (uint)UnityEngine.Random.Range(0,_targetObjects.Length);
			}
		}
		else
		{
			// The index advances before the first show, so from the initial 0 the first object
			// shown is index 1, or 0 when there is only one.
			_curIndex = (_curIndex+1)%(uint)_targetObjects.Length;
		}
		
		_lastSwitchTime = Time.realtimeSinceStartup;
	}

	void Update() {
		// Real time is used, so switching continues even when the time scale is 0.
		if( (Time.realtimeSinceStartup-_lastSwitchTime) >= _durationPerOnce )
		{
			HideAll();
			Select();
			ShowCurObj();
		}
	}
}
