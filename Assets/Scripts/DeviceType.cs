/*
 * Lists the two device kinds the program tells apart.
 */
using UnityEngine;

public enum DeviceType
{
	SMART_PHONE,
	GALAXY_TAB
}
