/*
 * Int-backed enum of four food states; NONE is zero, the default.
 */
using UnityEngine;

[System.Serializable]
public enum FOOD_STATE : int
{
	NONE = 0,
	CHARGE = 1,
	ENABLE = 2,
	DOWN = 3,
}
