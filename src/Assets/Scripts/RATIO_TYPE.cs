/*
 * Int-backed enum choosing between a width and a height ratio type.
 */
using UnityEngine;

[System.Serializable]
public enum RATIO_TYPE : int
{
	WIDTH = 0,
	HEIGHT = 1,
}
