/*
 * Int-backed enum of game states; NONE is zero, the default.
 */
using UnityEngine;

[System.Serializable]
public enum STATE : int
{
	NONE = 0,
	GAME_MAIN = 1,
}
