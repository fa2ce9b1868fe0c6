/*
 * Holds one screen rectangle plus an animation mode. Start resets the counter through End and sets
 * the mode; each Draw then sets GUI.color for that mode, draws the texture, and restores the
 * previous color. Drawing uses Unity's immediate-mode GUI, so it must run inside OnGUI.
 */
using UnityEngine;

[System.Serializable]
public class GuiUtils {
	// 挙動
	public static int GUI_NONE = 0;
	public static int GUI_BLINK = 1;
	public static int GUI_CLICK = 2;

	public int running;
	public float count;
	public Color change_color;

	public Rect running_rect;
	public Rect rect_ignore;
	public Rect rect;

	public GuiUtils(float left, float top, float width, float height) {
		running = GUI_NONE;
		rect_ignore = new Rect(0, 0, 0, 0);
		rect = new Rect(left, top, width, height);
	}
	
	// 挙動の開始
	public virtual void Start(int running) {
		End();
		this.running = running;
	}
	
	public virtual void Draw(Texture2D texture) {
		if (texture != null) {
			Color old = GUI.color;
			Rect r = rect;
			// In blink or click mode the tint replaces any color set by DrawWithColor.
			if (running == GUI_BLINK) {
				Blink();
			} else if (running == GUI_CLICK) {
				Click();	
			}
			GUI.DrawTexture(r, texture);
			GUI.color = old;
		}
	}
	
	// 色指定で描画
	public virtual void DrawWithColor(Color color, Texture2D texture) {
		Color old = GUI.color;
		GUI.color = color;
		Draw(texture);
		GUI.color = old;
	}

	// GUI終了
	public virtual void End() {
		running = GUI_NONE;
		count = 0;
	}

	// 点滅
	public virtual void Blink() {
		// count rises 0.008 per call, so a 2-unit cycle takes 250 draws: alpha fades in over 125,
		// holds at full for about 62, then (2 - num) * 2 fades out from 1 to 0.
		float num = count % 2;										// 点滅の感覚
		if (num < 1) {
			change_color = new Color(1, 1, 1, num);					// 次第に濃く
		} else if (num < 1.5f) {
			change_color = new Color(1, 1, 1, 1);
		} else {
			change_color = new Color(1, 1, 1, (2 - num) * 2);					// 次第に薄く
		}
		count += 0.008f;											// 点滅の速度
		GUI.color = change_color;									// 点滅させるオブジェクトの色
	}

	// クリック時の表示
	public virtual void Click() {
		// Alpha starts at 0.3 and rises 0.01 per draw, reaching 1 after 70 draws.
		float count_n = count + 0.3f;
		change_color = new Color(0.8f, 0.8f, 0.8f, count_n);
		count += 0.01f;
		GUI.color = change_color;
	}
}
