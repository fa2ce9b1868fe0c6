/*
 * Draws an integer as a row of per-digit textures, optionally followed by a slash and a fixed
 * maximum drawn the same way. SetNumber sets a target value, and each Draw call moves the
 * displayed value one step toward it, so changes count up or down over successive calls. Passing
 * fix jumps straight to the target. GetNumberTexture picks each digit's texture, returning null
 * for leading positions so DoDraw leaves them blank.
 */
using UnityEngine;

[System.Serializable]
public class GuiUtilsNum {
	public int MAX;

	public int DIGIT_COUNT = 0;

	public Rect[] rect;

	public int current = 0;

	public int next_number = 0;

	public bool max_enable = false;

	public Rect slash_rect;

	public Rect[] max_rect;

	public bool white = false;

	public GuiUtilsNum(int digit, float left, float top,
			float width, float height, float max) {
		MAX = (int)max;
		DIGIT_COUNT = digit;
		rect = new Rect[DIGIT_COUNT];
		for (var i = 0; i < DIGIT_COUNT; ++i) {
			// Digit boxes sit side by side from left, leftmost box holding the highest digit.
			rect[i] = new Rect(left + i * width, top, width, height);
		}
		max_enable = false;
	}
	
	public GuiUtilsNum(int digit, float left, float top,
			float width, float height, float max, float slash_width) {
		MAX = (int)max;
		DIGIT_COUNT = digit;
		rect = new Rect[DIGIT_COUNT];
		for (var i = 0; i < DIGIT_COUNT; ++i) {
			rect[i] = new Rect(left + i * width, top, width, height);
		}
		// The slash box follows the last digit box, and the max digits start right after the
		// slash.
		slash_rect = new Rect(left + width * digit, top, slash_width, height);
		var tmp_left = slash_rect.xMin + slash_rect.width;
		max_rect = new Rect[DIGIT_COUNT];
		for (var i = 0; i < DIGIT_COUNT; ++i) {
			max_rect[i] = new Rect(tmp_left + i * width, top, width, height);
		}
		max_enable = true;
	}
	
	public virtual void WhiteEnable() {
		white = true;
	}
	
	public virtual void 
	SetNumber(int next, bool fix) {
		this.next_number = next;
		if (current > 0) {
			--this.current;
		}
		if (fix) {
			this.current = next;
		}
		
	}

	public virtual void Draw(bool calc_only) {
		if (! calc_only) {
			for (var i = 0; i < DIGIT_COUNT; ++i) {
				DoDraw(rect[i], 
						GetNumberTexture(current, 
						(DIGIT_COUNT - i)));
			}
			if (max_enable) {
				DoDraw(slash_rect, Textures.slash);
				for (var i = 0; i < DIGIT_COUNT; ++i) {
					DoDraw(max_rect[i],
					   GetNumberTexture(MAX,
							(DIGIT_COUNT - i)));
				}
			}
		}
		// Stepping runs even when calc_only skips drawing, so the animation keeps advancing
		// without output.
		if (current < next_number) {
			++current;
		} else if (current > next_number) {
			--current;
		} 
	}

	public virtual void DoDraw(Rect rect, Texture2D texture) {
		if (texture != null) {
			GUI.DrawTexture(rect, texture);
		}
	}

	/// <summary>
	/// digit counts from the right, 1 being ones; only 1 to 4 are handled. For 45 with three boxes:
	/// digit 3 gives null (45 &lt; 100), digit 2 gives 4, digit 1 gives 5.
	/// </summary>
	public virtual Texture2D GetNumberTexture(int number, int digit) {
		var n = -1;
		if (digit == 1) {
			n = number % 10;
		} else if ((digit == 2) && (number >= 10)) {
			n = ((number / 10) % 10);
		} else if ((digit == 3) && (number >= 100)) {
			n = ((number / 100) % 10);
		} else if ((digit == 4) && (number >= 1000)) {
			n = ((number / 1000) % 10);
		}
		if (n == -1) {
			return null;
		} else {
			return white ? Textures.num_w[n] : Textures.num[n];
		}
	}
};
