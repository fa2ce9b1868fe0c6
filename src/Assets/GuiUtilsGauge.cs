/*
 * A layered-texture gauge whose fill bar animates toward a target. SetNextValue stores next_gauge
 * and the target width limit, optionally jumping at once. Each Draw moves the bar width toward
 * limit and current toward next_gauge, or with calc_only does this without drawing.
 */
using UnityEngine;

[System.Serializable]
public class GuiUtilsGauge {
	public Rect rect;
	public Rect rect_gauge;
	public Rect rect_gauge_l;
	public Texture2D t_gauge;
	public Texture2D t_gauge_l;
	public Texture2D t_gauge_back;
	public Texture2D t_gauge_front;
    public Texture2D t_100_gauge;
    public float GAUGE_MAX;

	public float current;
	public float next_gauge;
	public int count;

	public float LIMIT_WIDTH;
	public float UPDOWN;
	public float limit;
	public float WIDTH;

	/// <summary>
	/// per is the starting fraction of max; the first 10% of width is the left cap and 90% is the
	/// bar, so width 200, per 0.5, max 100 gives a bar at left+20, width 90, current 50, UPDOWN 2.
	/// </summary>
	public GuiUtilsGauge(float left, float top, float width, float height, float per, float max) {
		rect = new Rect(left, top, width, height);
		WIDTH = width;
		UPDOWN = WIDTH / max;
		LIMIT_WIDTH = width * 0.9f;
		rect_gauge = new Rect(left + width * 0.1f, top, width * 0.9f * per, height);
		rect_gauge_l = new Rect(left, top, width * 0.1f, height);
		GAUGE_MAX = max;
		current = max * per;
		next_gauge = current;
	}

	public virtual void SetTextures(Texture2D f, Texture2D b, Texture2D l, Texture2D t, Texture2D max) {
		t_gauge_front = f;
		t_gauge_back = b;
		t_gauge_l = l;
		t_gauge = t;
		t_100_gauge = max;
	}

	/// <summary>
	/// next_gauge and limit are kept, so later Draw calls grow the bar back toward limit.
	/// </summary>
	public virtual void GaugeInit() {
		current = 0;
		rect_gauge.width = 0;
	}

	public virtual void SetNextValue(int next, bool fix) {
		if (current > next) {
			float def = current - next;
			// With fix, the width shifts by UPDOWN*(def-1) at once; Draw then steps it the rest of
			// the way to limit.
			if (fix)
				rect_gauge.width -= UPDOWN * (def - 1);
		} else if (current < next) {
			float def = next - current;
			if (fix)
				rect_gauge.width += UPDOWN * (def - 1);
		}
		next_gauge = next;
		if (current > 0)
			this.current -= 1;
		if (fix)
			this.current = next;
		// next 50 of max 100 with LIMIT_WIDTH 180 gives limit 90.
		limit = LIMIT_WIDTH * (next_gauge / GAUGE_MAX);
	}

	// 本体はここにある
	public virtual void Draw(bool calc_only) {
		// At exactly GAUGE_MAX only the full texture is drawn and neither the bar nor current
		// changes.
		if (current == GAUGE_MAX) {
			if (!calc_only)
				DoDraw(rect, t_100_gauge);
		} else {
			if (!calc_only)
				DoDraw(rect, t_gauge_back);
			if (rect_gauge.width < limit) {
				IncGauge();
			} else if (rect_gauge.width > limit) {
				DecGauge();
			}
			if (current < next_gauge) {
				current += 1;
			} else if (current > next_gauge) {
				current -= 1;
			}
			// ゲージが0以下ならLを表示せずフロントだけ表示
			if (current > 0 && !calc_only)
				DoDraw(rect_gauge_l, t_gauge_l);
			if (!calc_only) {
				DoDraw(rect_gauge, t_gauge);
				DoDraw(rect, t_gauge_front);
			}
		}
	}
	
	// 画像を出す(表示)
	public virtual void DoDraw(Rect rect, Texture2D texture) {
        if (texture != null)
            GUI.DrawTexture (rect,texture);
    }

	// ゲージ増
	public virtual void IncGauge() {
		// Clamps to limit instead of overshooting: width 86, UPDOWN 2, limit 87 gives 87.
		if (rect_gauge.width + UPDOWN < limit) {
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, rect_gauge.width + UPDOWN, rect_gauge.height);
		} else {
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, limit, rect_gauge.height);
		}
	}
	
	// ゲージ減
	public virtual void DecGauge() {
		// Mirrors IncGauge, clamping down to limit.
		if (rect_gauge.width - UPDOWN > limit) {
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, rect_gauge.width - UPDOWN, rect_gauge.height);
		} else {
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, limit, rect_gauge.height);
		}
	}
}
