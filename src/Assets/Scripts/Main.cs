/*
 * Awake runs the Data, Textures and GuiResources setup, then sets state to GAME_MAIN; every frame,
 * releasing Escape on Android calls WebMediator.Quit.
 */
using UnityEngine;


[System.Serializable]
public class Manager : MonoBehaviour {
	
	public STATE state;
	
	
	public GameMain game_main;
	

	public Manager() {

		state = STATE.NONE;
	}

	public virtual void Awake () {
		Data.Init();
		Textures.Init();
		GuiResources.Init();
		state = STATE.GAME_MAIN;
	}

	public virtual void Update () {
		BackKey();
	}

	public virtual void BackKey() {
		if ((Application.platform == RuntimePlatform.Android) &&
				Input.GetKeyUp(KeyCode.Escape)) {
			WebMediator.Quit();
		}
	}
	
	public virtual void Main() {
		
	}
}
