/*
 * A timed fading texture popup: ShowDialog starts a countdown and makes it visible, and each Draw
 * renders through DoDraw and adds deltaTime, hiding and resetting once time reaches time_limit.
 */
using UnityEngine;

[System.Serializable]
public class GuiUtilsDialog {
	public Rect rect;
	public float time;
	public bool show;
	public float time_limit;
	public float alpha;

	public GuiUtilsDialog(float left, float top, float width, float height) {
		rect = new Rect(left, top, width, height);
	}
	
	public virtual void ShowDialog(float t_limit) {
		time = 0;
		time_limit = t_limit;
		show = true;
		alpha = 0.1f;
	}

	public virtual void Draw(Texture2D texture, float deltaTime) {
		if (show) {
			Color old = GUI.color;
			DoDraw(rect, texture);
			GUI.color = old;
			
			time += deltaTime;
			if (time >= time_limit) {
				show = false;
				time = 0;
				time_limit = 0;
				alpha = 0.1f;
			}
		}
	}
	
	public virtual void DoDraw(Rect rect, Texture2D texture) {
		if (texture != null) {
			// Alpha rises before 20% of the period, holds at 1 in the middle, and falls after 70%;
			// the steps are per call, not scaled by deltaTime.
			if (time < time_limit * 0.2f) {
				alpha += 0.05f;
			} else if (time > time_limit * 0.7f) {
				alpha -= 0.02f;
			} else {
				alpha = 1;
			}
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.DrawTexture (rect,texture);
		}
	}
}
