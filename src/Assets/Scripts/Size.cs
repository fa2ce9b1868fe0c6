/*
 * Scales a size given in units of a 640x960 reference layout to the current screen, keeping its
 * aspect ratio and matching either the screen's width or its height. Every Size construction
 * checks the screen aspect and, when width/height exceeds SAMPLE_RATIO, sets the shared ratio_type
 * to HEIGHT for all later GetRect calls.
 */
using UnityEngine;

[System.Serializable]
public class Size {
	[System.NonSerialized]
	public static int SAMPLE_WIDTH = 640;
	[System.NonSerialized]
	public static int SAMPLE_HEIGHT = 960;
	[System.NonSerialized]
	public static float SAMPLE_RATIO = 0.6666f;
	
	[System.NonSerialized]
	public static RATIO_TYPE ratio_type = RATIO_TYPE.WIDTH;
	
	public float w;
	public float h;
	public float wh;
	public float hh;
	
	public Size(float w, float h) {
		this.w = w;
		this.h = h;
		this.wh = w / 2;
		this.hh = h / 2;
		if (!((float)Screen.width / Screen.height <= SAMPLE_RATIO)) {
			ratio_type = RATIO_TYPE.HEIGHT;
		}
	}
	
	public static Size GetRect(float rw, float rh) {
		if (ratio_type == RATIO_TYPE.WIDTH) {
			return GetRectByWidth(rw, rh);
		} else {
			return GetRectByHeight(rw, rh);
		}
	}
	
	public static Size GetRectByWidth(float rw, float rh) {
		// Example: rw 320 and rh 160 on a 1080-wide portrait screen give w = 1080 * 0.5 = 540 and
		// h = 540 * 0.5 = 270.
		float rate_w = rw / SAMPLE_WIDTH;
		float ratio = rh / rw;
		float w;
		if (Screen.orientation == ScreenOrientation.Portrait) {
			w = Screen.width * rate_w;
		} else {
			w = Screen.height * rate_w;
		}
		float h = w * ratio;
		return new Size(w, h);
	}
	
	public static Size GetRectByHeight(float rw, float rh) {
		float rate_h = rh / SAMPLE_HEIGHT;
		float ratio = rw / rh;
		float h;
		if (Screen.orientation == ScreenOrientation.Portrait) {
			h = Screen.height * rate_h;
		} else {
			h = Screen.width * rate_h;
		}
		float w = h * ratio;
		return new Size(w, h);
	}
	
	public virtual void Main() {
		
	}
}
