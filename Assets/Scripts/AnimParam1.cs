/*
 * AnimParam plus the index of the next entry to chain; -1 stops.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimParam1 : AnimParam
{
	public int _relayAnimIndex = -1;
}
