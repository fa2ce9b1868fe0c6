/*
 * A static layout registry for the game's GUI. Init measures the screen and sets the shared
 * spacing values, and the Start*, Set* and ChangeBookPage methods then build GuiUtils,
 * GuiUtilsNum, GuiUtilsGauge and GuiUtilsDialog rectangles in pixel coordinates into public static
 * fields that drawing code reads. Many elements are placed from the rect of an element built
 * earlier, so the calls have an order: Init first, StartMain before SetEnergyGauge and
 * StartEnemyGauge, SetEnergyGauge before StartPowerGauge, and StartBook before ChangeBookPage.
 * `size` and `n_size` are scratch values that every method overwrites.
 */
using UnityEngine;

public static class GuiResources {
	public static GuiUtils energy_str;
	public static GuiUtilsGauge energy_gauge;
	public static GuiUtilsNum energy_num;
	public static GuiUtils power_str;
	public static GuiUtilsGauge power_gauge;
	public static GuiUtilsNum power_num;
	public static GuiUtils enemy_str;
	public static GuiUtilsGauge enemy_gauge;
	public static GuiUtilsNum enemy_num;

	public static GuiUtils icon_status;
	public static GuiUtils icon_volume;
	public static GuiUtils icon_retry;

	public static GuiUtils tweet;

	public static GuiUtils book_back;
	public static GuiUtils book_desc;
	public static GuiUtils book_desc_title;
	public static GuiUtils book_alpaka;
	public static GuiUtils book_current;
	public static GuiUtils book_b_prev;
	public static GuiUtils book_b_back;
	public static GuiUtils book_b_next;
	public static GuiUtils book_b_type;
	public static GuiUtilsNum book_num_level;
	public static GuiUtilsNum book_num_h;
	public static GuiUtilsNum book_num_w;
	public static GuiUtils book_num_h_none;
	public static GuiUtils book_num_w_none;
	public static GuiUtils book_class_1;
	public static GuiUtils book_class_2;
	public static GuiUtils book_class_rare;
	public static GuiUtils book_class_none;
	public static GuiUtils book_final;
	public static GuiUtils book_complete;
	public static GuiUtilsNum book_comp_num;
	public static GuiUtils book_turn;
	public static GuiUtilsNum book_turn_num;
	public static GuiUtils book_type;
	public static GuiUtils book_rare_cond;

	public static GuiUtilsDialog game_desc;

	public static GuiUtils help_desc;
	public static GuiUtils help_next;
	public static GuiUtils query;
	public static GuiUtils query_yes;
	public static GuiUtils query_no;

	public static GuiUtils ending_desc;
	public static GuiUtils ending_img;
	public static GuiUtils ending_str;
	public static GuiUtils ending_per;
	public static GuiUtilsNum ending_per_num;
	public static GuiUtils ending_back;

	/// <summary>
	/// Portrait-oriented screen size and its centre. Only ScreenOrientation.Portrait keeps width
	/// and height as reported; any other orientation value swaps them.
	/// </summary>
	public static float scr_w;
	public static float scr_h;
	public static float scr_wc;
	public static float scr_hc;
	/// <summary>
	/// Base spacings derived in Init. ad is a bottom margin of 10.41% of scr_h, pad is scr_h / 80,
	/// and b_ad is 26.5625% of scr_w; with a 640 x 1136 screen that gives ad ≈ 118.3, pad = 14.2
	/// and b_ad = 170.
	/// </summary>
	public static float ad;
	public static float pad;
	public static float b_ad;
	/// <summary>
	/// Scratch sizes shared by all layout methods; each element reads them right after they are
	/// set, so their value between calls means nothing.
	/// </summary>
	public static Size size;
	public static Size n_size;

	/// <summary>
	/// Must run before any other method here, since every layout reads scr_*, ad and pad.
	/// </summary>
	public static void Init() {
		// 初期位置の算出

		// 画面サイズの求める
		if (Screen.orientation == ScreenOrientation.Portrait) {
			scr_w = Screen.width;
			scr_h = Screen.height;
		} else {
			scr_w = Screen.height;
			scr_h = Screen.width;
		}

		scr_wc = scr_w / 2;
		scr_hc = scr_h / 2;

		ad = scr_h * 0.1041f;

		pad = scr_h / 80;
		b_ad = scr_w * 0.265625f;
	}

	public static void StartMain() {

		size = Size.GetRectByWidth(37, 18);
		float top = pad;
		float left = pad * 2;
		// エネルギーの文字
		energy_str = new GuiUtils(left, top, size.w, size.h);

		// 勝率
		size = Size.GetRectByWidth(212, 30);
		// Right-aligned, with one pad of margin from the right screen edge.
		left = scr_w - size.w - pad;
		ending_per = new GuiUtils(left, top, size.w, size.h);

		// イベント数の％,分母.100固定
		size = Size.GetRectByWidth(15.3f, 20.8f);
		// The percentage digits sit inside the ending_per label, 65% across and 15% down from its
		// top.
		top = ending_per.rect.yMin + ending_per.rect.height * 0.15f;
		left = ending_per.rect.xMin + ending_per.rect.width * 0.65f;

		// Each enabled ending adds 100 / ENDING_MAX in integer division, so with 3 endings each
		// adds 33 and all three enabled show 99.
		int ending_sum = 0;
		for (int i = 0; i < Data.ENDING_MAX; i ++) {
			if (Data.ending_enabled[i] == Data.YES) {
				ending_sum += 100 / Data.ENDING_MAX;
			}
		}

		ending_per_num = new GuiUtilsNum(
		                                 3
                                         ,left
      	                                 ,top
    	                                 ,size.w
    	                                 ,size.h
      	                                 ,100);
		ending_per_num.WhiteEnable();
		ending_per_num.SetNumber(ending_sum, true);

		// 設定ボタン、ステータスボタン

		size = Size.GetRectByWidth(90, 90);
		// Bottom-right row lifted by ad: the status icon is flush with the right edge and the
		// retry icon sits directly to its left and blinks.
		top = scr_h - size.h - ad;
		left = scr_w - size.w;
		icon_status = new GuiUtils(left, top, size.w, size.h);

		left = icon_status.rect.xMin - size.w;
		icon_retry = new GuiUtils(left, top, size.w, size.h);
		icon_retry.Start(GuiUtils.GUI_BLINK);

		// ツイートボタン

		size = Size.GetRectByWidth(82, 68);
		top = scr_h - size.h - ad;
		// Bottom-left row: tweet half a pad from the left edge, and the mute icon exactly one
		// button width to its right.
		left = pad * 0.5f;
		tweet = new GuiUtils(left, top, size.w, size.h);

		// ミュートボタン

		size = Size.GetRectByWidth(82, 68);
		top = scr_h - size.h - ad;
		left = tweet.rect.xMin + size.w;
		icon_volume = new GuiUtils(left, top, size.w, size.h);

        // ダイアログ(ゲーム内)
        size = Size.GetRectByWidth(330, 119);
		// The dialog's top edge is at the vertical centre, so the box hangs below it, centred
		// horizontally.
		top = scr_hc;
		left = scr_wc - size.w / 2;
		game_desc = new GuiUtilsDialog(left, top, size.w, size.h);
	}

	/// <summary>
	/// Needs energy_str from StartMain. per is integer division, so it is 0 whenever cur &lt;
	/// gauge_max (50 / 100 gives 0) and 1 when they are equal; a gauge_max of 0 throws
	/// DivideByZeroException.
	/// </summary>
	public static void SetEnergyGauge(int cur, int gauge_max) {
		// エネルギー

		size = Size.GetRectByWidth(178, 26);
		float top = energy_str.rect.yMin + energy_str.rect.height;
		float left = pad;
		int per = cur / gauge_max;
		energy_gauge = new GuiUtilsGauge(left, top, size.w, size.h, per, gauge_max);
		energy_gauge.SetTextures(Textures.any_gauge_front, Textures.any_gauge_back, Textures.any_gauge_l, Textures.any_gauge, Textures.any_gauge_max);

		// エネルギー数値
		
		size = Size.GetRectByWidth(11.9f, 18.2f);
		top = energy_str.rect.yMin;
		// The digit count of the next-level value picks both the digit slots and how far right the
		// number starts inside the gauge, e.g. 250 passes the /100 test, so zero = 3 at 45% of the
		// gauge width; 0 or negative values fall to the one-digit case.
		int next = Data.GetNextExp();
		int zero;
		if (next / 1000 > 0) {
			zero = 4;
			left = energy_gauge.rect.xMin + energy_gauge.rect.width * 0.3f;
		} else if (next / 100 > 0) {
			zero = 3;
			left = energy_gauge.rect.xMin + energy_gauge.rect.width * 0.45f;
		} else if (next / 10 > 0) {
			zero = 2;
			left = energy_gauge.rect.xMin + energy_gauge.rect.width * 0.5f;
		} else {
			zero = 1;
			left = energy_gauge.rect.xMin + energy_gauge.rect.width * 0.7f;
		}
		energy_num = new GuiUtilsNum(zero, left, top, size.w, size.h, Data.GetNextExp(), size.w);
	}

	/// <summary>
	/// Builds the book screen; must run before ChangeBookPage, which positions everything from
	/// book_back.
	/// </summary>
	public static void StartBook() {
        // 背景
		size = Size.GetRectByWidth(457.2f, 636.3f);
		n_size = Size.GetRectByWidth(162f, 52.2f);
		int per = 0;
		// per is how much the aspect ratio exceeds 1, in pixels of upward shift: scr_h / scr_w =
		// 1.5 gives per = 50. Square or wider screens give 0.
		if (scr_h / scr_w > 1) {
			per = (int)((scr_h / scr_w - 1) * 100);
		}
		float top = scr_h - ad - pad - size.h + n_size.h - per;

		float left = scr_wc - size.w / 2;
        book_back = new GuiUtils(left, top, size.w, size.h);

        // ターン数ゲージ

        top = book_back.rect.yMin - n_size.h * 0.9f;
		left = book_back.rect.xMin + pad;
        book_turn = new GuiUtils(left, top, n_size.w, n_size.h);

		// ターン数

		size = Size.GetRectByWidth(21.75f, 24.75f);
		top = book_turn.rect.yMin + book_turn.rect.height * 0.26f;
		left = book_turn.rect.xMin + book_turn.rect.width * 0.15f;
		book_turn_num = new GuiUtilsNum(3, left, top, size.w, size.h, 999);
		book_turn_num.WhiteEnable();
		// game_turn is shown one-based.
		book_turn_num.SetNumber(Data.game_turn + 1, true);

        // 選択ボタン

        size = Size.GetRectByWidth(108.9f, 74.7f);
		// The button row's top is 1.4 button heights above the book's bottom; back starts at 5% of
		// the book width, and prev, next and type each start at the right edge of the one before.
		top = book_back.rect.yMin + book_back.rect.height - size.h * 1.4f;
		left = book_back.rect.xMin + book_back.rect.width * 0.05f;
        book_b_back = new GuiUtils(left, top, size.w, size.h);

        // 前ページボタン

        size = Size.GetRectByWidth(84.6f, 74.7f);
		left = book_b_back.rect.xMin + book_b_back.rect.width;
        book_b_prev = new GuiUtils(left, top, size.w, size.h);

        // 次ページボタン

        left = book_b_prev.rect.xMin + book_b_prev.rect.width;
        book_b_next = new GuiUtils(left, top, size.w, size.h);

        // 種類ボタン

        size = Size.GetRectByWidth(135f, 74.7f);
		left = book_b_next.rect.xMin + book_b_next.rect.width;
        book_b_type = new GuiUtils(left, top, size.w, size.h);

        // 解説文章

        // 英語の調整
        if (Data.prefix == "_en") {
			size = Size.GetRectByWidth(417.05f, 240.35f);
        } else {
            size = Size.GetRectByWidth(395.1f, 227.7f);
        }
        top = book_back.rect.yMin + book_back.rect.height / 2 - pad * 2;
        left = book_back.rect.xMin + book_back.rect.width / 2 - size.w / 2;
        book_desc = new GuiUtils(left, top, size.w, size.h);

        // 題名

        if (Data.prefix == "_en") {
            size = Size.GetRectByWidth(201.6f, 31.5f);
        } else {
            size = Size.GetRectByWidth(125.1f, 31.5f);
        }
        // The title sits directly above the description, left-aligned with it.
        top = book_desc.rect.yMin - size.h;
        left = book_desc.rect.xMin;
        book_desc_title = new GuiUtils(left, top, size.w, size.h);

        // アルパカ種類

        size = Size.GetRectByWidth(108f, 93f);
		top = book_back.rect.yMin - size.h * 0;
		// The type badge's top matches the book's top (the * 0 term adds nothing) and it hangs 68%
		// of its width past the book's left edge.
		left = book_back.rect.xMin - size.w * 0.68f;
		book_type = new GuiUtils(left, top, size.w, size.h);

        // アルパカ種類変更条件(レアアルパカ専用)

        size = Size.GetRectByWidth(307.2f, 201.6f);
		// The rare-condition box is centred on the book.
		top = book_back.rect.yMin + book_back.rect.height / 2 - size.h / 2;
		left = book_back.rect.xMin + book_back.rect.width / 2 - size.w / 2;
		book_rare_cond = new GuiUtils(left, top, size.w, size.h);
	}

	/// <summary>
	/// Lays out one book page for the given rare flag, type and page; needs book_back from
	/// StartBook. Resources.UnloadUnusedAssets asks Unity to free assets no longer referenced
	/// before the page's images are loaded.
	/// </summary>
	public static void ChangeBookPage(int rare, int alpaka_type, int page) {

		// ファイル読み込みの効率化
        Resources.UnloadUnusedAssets();
		
		// アルパカの種類によってサイズ及び位置を調整
		// 調整 => アルパカ画像の大きさの変更
		float top = 0, left = 0;

        // Normal entries use alpaka_type 0 or 1 with pages 0 to 7; rare entries ignore alpaka_type
        // and use pages 0 to 3. Any other combination leaves top and left at 0 and size at
        // whatever the last layout call set.
        if (rare == Data.NO)
        {
            // ノーマルアルパカ類
            if (alpaka_type == 0) {
                if (page == 0) {
					size = Size.GetRectByWidth(162.9f, 251.2f);
					top = book_back.rect.yMin + pad * 2.5f;
					// Images are right-anchored: left = book right edge minus size.w times a
					// factor, so a factor below 1 lets the image overhang, e.g. 0.7 puts 30% of
					// its width past the right edge. Negative pad terms on top raise the image
					// above the book.
					left = book_back.rect.xMin + book_back.rect.width - size.w - pad * 3;
                } else if (page == 1) {
					size = Size.GetRectByWidth(181.8f, 289.6f);
					top = book_back.rect.yMin + pad * 2;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 1.15f;
                } else if (page == 2) {
					size = Size.GetRectByWidth(231.2f, 294.1f);
					top = book_back.rect.yMin + pad * 2;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 1.0f;
                } else if (page == 3) {
					size = Size.GetRectByWidth(265.6f, 358.4f);
					top = book_back.rect.yMin - pad * 1.5f;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.95f;
                } else if (page == 4) {
					size = Size.GetRectByWidth(371.7f, 306f);
					top = book_back.rect.yMin + pad * 2;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.7f;
                } else if (page == 5) {
					size = Size.GetRectByWidth(358.5f, 358.5f);
					top = book_back.rect.yMin - pad * 2.5f;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.7f;
                } else if (page == 6) {
					size = Size.GetRectByWidth(380.8f, 395.5f);
					top = book_back.rect.yMin - pad * 4;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.65f - pad * 0;
                } else if (page == 7) {
					size = Size.GetRectByWidth(362.4f, 356f);
					top = book_back.rect.yMin - pad * 3;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.68f - pad * 0;
                }
                // ちっちゃいアルパカ
            } else if (alpaka_type == 1) {
                if (page == 0) {
					size = Size.GetRectByWidth(181f, 282.6f);
					top = book_back.rect.yMin + pad * 2.5f;
					left = book_back.rect.xMin + book_back.rect.width - size.w - pad * 3;
                } else if (page == 1) {
					size = Size.GetRectByWidth(181.8f, 289.6f);
					top = book_back.rect.yMin + pad * 2;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 1.15f;
                } else if (page == 2) {
					size = Size.GetRectByWidth(240f, 304f);
					top = book_back.rect.yMin + pad * 1;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 1.0f;
                } else if (page == 3) {
					size = Size.GetRectByWidth(315f, 342f);
					top = book_back.rect.yMin - pad * 2;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.8f;
                } else if (page == 4) {
					size = Size.GetRectByWidth(304f, 360f);
					top = book_back.rect.yMin - pad * 3;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.8f;
                } else if (page == 5) {
					size = Size.GetRectByWidth(285f, 390f);
					top = book_back.rect.yMin - pad * 4;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.9f;
                } else if (page == 6) {
					size = Size.GetRectByWidth(266f, 406f);
					top = book_back.rect.yMin - pad * 3;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.9f - pad * 0;
                } else if (page == 7) {
					size = Size.GetRectByWidth(304f, 176f);
					top = book_back.rect.yMin + pad * 5;
					left = book_back.rect.xMin + book_back.rect.width - size.w * 0.8f - pad * 0;
                }
            }
        } else {
            // レアアルパカ類
            if (page == 0) {
				size = Size.GetRectByWidth(266.4f, 255.6f);
				top = book_back.rect.yMin + pad * 2;
				left = book_back.rect.xMin + book_back.rect.width - size.w * 1.0f;
            } else if (page == 1) {
				size = Size.GetRectByWidth(172.8f, 313.2f);
				top = book_back.rect.yMin + pad * 2;
				left = book_back.rect.xMin + book_back.rect.width - size.w * 1.2f;
            } else if (page == 2) {
				size = Size.GetRectByWidth(180f, 264f);
				top = book_back.rect.yMin + pad * 3;
				left = book_back.rect.xMin + book_back.rect.width - size.w * 1.2f;
            } else if (page == 3) {
				size = Size.GetRectByWidth(172.8f, 313.2f);
				top = book_back.rect.yMin + pad * 1;
				left = book_back.rect.xMin + book_back.rect.width - size.w * 1.2f;
            }
        }
		// The 0.9 scale is applied after top and left were computed from the unscaled size, so the
		// image keeps its top-left corner and its right edge ends 10% of its width short of where
		// the formula placed it.
		size.w = size.w * 0.9f;
		size.h = size.h * 0.9f;
  		book_alpaka = new GuiUtils(left, top, size.w, size.h);

		// アルパカ完成度
		size = Size.GetRectByWidth(205.5f, 26.25f);
		top = book_back.rect.yMin + size.h * 0.8f;
		left = book_back.rect.xMin + size.w * 0.1f;
		book_complete = new GuiUtils(left, top, size.w, size.h);

		// アルパカ完成度ゲージ
		size = Size.GetRectByWidth(18.85f, 19.8f);
		top = book_complete.rect.yMin + book_complete.rect.height * 0.15f;
		left = book_complete.rect.xMin + book_complete.rect.width * 0.6f;
		book_comp_num = new GuiUtilsNum(3, left, top, size.w, size.h, 100);
		book_comp_num.WhiteEnable();
		// Shows 0 until the completion percentage below is computed.
		book_comp_num.SetNumber(0, true);
		
		// アルパカ完成度計算
		int enabled_num = 0;
		for (int a = 0; a < Data.ALPAKA_TYPE_MAX; a ++)
		{
			for (int b = 0; b < Data.LEVEL_MAX; b ++)
			{
				if (Data.level_enabled[a, b] == Data.YES)
				{
					enabled_num ++;
				}
			}
		}
		for (int c = 0; c < Data.RARE_MAX; c ++)
		{
			if (Data.rare_enabled[c] == Data.YES)
			{
				enabled_num ++;
			}
		}
		float per = enabled_num * 1.0f / (Data.LEVEL_MAX * Data.ALPAKA_TYPE_MAX + Data.RARE_MAX) * 100f;
		book_comp_num.SetNumber((int)per, true);

		// 説明文章
		size = Size.GetRectByWidth(105.3f, 22.5f);
		top = book_back.rect.yMin + pad * 2;
		left = book_back.rect.xMin + book_back.rect.width * 0.25f - size.w / 2;
   		// book_current is rebuilt at the end of this method, so the field keeps the lower rect;
   		// this one serves only as the anchor for book_num_level's top.
   		book_current = new GuiUtils(left, top, size.w, size.h);
		book_current.Start(GuiUtils.GUI_BLINK);

		// アルパカの写真の何枚目を表示しているのかの表示
		size = Size.GetRectByWidth(23.2f, 26.4f);
		top = book_current.rect.yMin + book_current.rect.height * 1.55f;
		left = book_back.rect.xMin + book_back.rect.width * 0.4f - size.w - pad;
		book_num_level = new GuiUtilsNum(2, left, top, size.w, size.h, 10);
		book_num_level.WhiteEnable();

		// The page is shown one-based.
		book_num_level.SetNumber(page + 1, true);

		size = Size.GetRectByWidth(42f, 42f);
		// The rare badge sits slightly above the level number, just past the book's left edge.
		top -= pad * 0.9f;
		left = book_back.rect.xMin - pad * 0.8f;
        book_class_rare = new GuiUtils(left, top, size.w, size.h);

		// 分類
		size = Size.GetRectByWidth(23.2f, 26.4f);
		// GuiUtilsNum exposes an indexed rect; element 0 is the anchor for the rows below.
		top = book_num_level.rect[0].yMin + book_num_level.rect[0].height * 1.33f;
		left = book_back.rect.xMin + book_back.rect.width * 0.25f - size.w;
		book_class_1 = new GuiUtils(left, top, size.w, size.h);

		left = book_class_1.rect.xMin + book_class_1.rect.width * 0.8f;
		book_class_2 = new GuiUtils(left, top, size.w, size.h);

		size = Size.GetRectByWidth(22.1f, 36.4f);
		top = book_class_1.rect.yMin - size.h * 0.15f;
		left = book_class_1.rect.xMin + size.w * 0.5f;
		book_class_none = new GuiUtils(left, top, size.w, size.h);

		// 体力
		size = Size.GetRectByWidth(23.2f, 26.4f);
		top = book_class_1.rect.yMin + book_class_1.rect.height * 1.4f;
		left = book_back.rect.xMin + book_back.rect.width * 0.24f - size.w;
		book_num_h = new GuiUtilsNum(2, left, top, size.w, size.h, 99);
		book_num_h.WhiteEnable();
		// Reset to 0, then replaced by the table value: normal entries index LEVEL_H by type then
		// page, rare entries index LEVEL_H_RARE by page.
		book_num_h.SetNumber(0, true);
		if (rare == Data.NO)
        {
			book_num_h.SetNumber(Data.LEVEL_H[alpaka_type][page], true);
        } else {
			book_num_h.SetNumber(Data.LEVEL_H_RARE[page], true);
        }

		// WLHの""等の表示
		size = Size.GetRectByWidth(22.1f, 36.4f);
		// The placeholder glyph overlaps the first digit slot, offset half its own width right and
		// 15% of its height up.
		top = book_num_h.rect[0].yMin - size.h * 0.15f;
		left = book_num_h.rect[0].xMin + size.w * 0.5f;
		book_num_h_none = new GuiUtils(left, top, size.w, size.h);
		
		// 重さ
		size = Size.GetRectByWidth(23.2f, 26.4f);
		top = book_num_h.rect[0].yMin + book_num_h.rect[0].height * 1.3f;
		left = book_back.rect.xMin + book_back.rect.width * 0.25f - size.w - pad;
		book_num_w = new GuiUtilsNum(4, left, top, size.w, size.h, 99);
		book_num_w.WhiteEnable();
		// Same reset-then-lookup as height, using the W tables.
		book_num_w.SetNumber(0, true);
		if (rare == Data.NO)
        {
			book_num_w.SetNumber(Data.LEVEL_W[alpaka_type][page], true);
        } else {
			book_num_w.SetNumber(Data.LEVEL_W_RARE[page], true);
        }

		// WLHの""等の表示
		size = Size.GetRectByWidth(22.1f, 36.4f);
		top = book_num_w.rect[0].yMin - size.h * 0.15f;
		left = book_num_w.rect[0].xMin + size.w * 0.5f;
		book_num_w_none = new GuiUtils(left, top, size.w, size.h);
		
		size = Size.GetRectByWidth(105.3f, 22.5f);
		// book_current is stacked directly under the weight row, and book_final directly under
		// book_current.
		top = book_num_w.rect[0].yMin + book_num_w.rect[0].height + pad * 0;
		left = book_back.rect.xMin + pad * 2;
   		book_current = new GuiUtils(left, top, size.w, size.h);
		book_current.Start(GuiUtils.GUI_BLINK);
		
		size = Size.GetRectByWidth(105.3f, 22.5f);
		top = book_current.rect.yMin + book_current.rect.height;
		left = book_back.rect.xMin + pad * 2;
		book_final = new GuiUtils(left, top, size.w, size.h);
	}

	/// <summary>
	/// Needs energy_gauge, so SetEnergyGauge must run first; per uses the same integer division as
	/// the energy gauge. It shares the back and fill textures with the energy gauge and differs in
	/// the front and max textures.
	/// </summary>
	public static void StartPowerGauge(int cur, int gauge_max) {
		// 「パワー」
		size = Size.GetRectByWidth(65, 18);
		float top = energy_gauge.rect.yMin + energy_gauge.rect.height + pad * 0.5f;
		float left = pad * 2;
		power_str = new GuiUtils(left, top, size.w, size.h);

		// パワーゲージ
		size = Size.GetRectByWidth(106.8f, 26);
		top = power_str.rect.yMin + power_str.rect.height;
		left = pad;
		int per = cur / gauge_max;

		power_gauge = new GuiUtilsGauge(left, top, size.w, size.h, per, gauge_max);
		power_gauge.SetTextures(Textures.power_gauge_front, Textures.any_gauge_back, Textures.any_gauge_l, Textures.any_gauge, Textures.power_gauge_max);
	}

	/// <summary>
	/// Needs ending_per from StartMain. The label's left is computed from the gauge width in
	/// n_size, so label and gauge share a left edge and the gauge ends one pad from the right
	/// screen edge.
	/// </summary>
	public static void StartEnemyGauge(int cur, int gauge_max) {
		// 「エネミー」
		size = Size.GetRectByWidth(65, 18);
		n_size = Size.GetRectByWidth(178, 26);
		float top = ending_per.rect.yMin + ending_per.rect.height * 1.1f;
		float left = scr_w - n_size.w - pad;
		enemy_str = new GuiUtils(left, top, size.w, size.h);

		// エネミーゲージ
		top = enemy_str.rect.yMin + enemy_str.rect.height;
		// Same integer division as the other gauges: 0 below gauge_max, 1 at it.
		int per = cur / gauge_max;

		enemy_gauge = new GuiUtilsGauge(left, top, n_size.w, n_size.h, per, gauge_max);
		enemy_gauge.SetTextures(Textures.enemy_gauge_front, Textures.any_gauge_back, Textures.any_gauge_l, Textures.any_gauge, Textures.enemy_gauge_max);
	}

	public static void StartQuery() {
		
		size = Size.GetRectByWidth(400.8f, 262.8f);
		// The query box is centred on screen; its buttons sit 60% of the way down it.
		float top = scr_hc - size.h / 2;
		float left = scr_wc - size.w / 2;
		query = new GuiUtils(left, top, size.w, size.h);
		
		size = Size.GetRectByWidth(124.8f, 70.8f);
		top = query.rect.yMin + query.rect.height * 0.6f;
		// Yes ends 0.2 button widths left of the centre line and no starts two pads right of it,
		// so the gap straddles the centre.
		left = scr_wc - size.w * 1.2f;
		query_yes = new GuiUtils(left, top, size.w, size.h);
		
		left = scr_wc + pad * 2;
		query_no = new GuiUtils(left, top, size.w, size.h);
		
	}

	public static void StartEnding() {
		
		// 背景
		size = Size.GetRectByWidth(476.4f, 512.4f);
		// The description panel is centred; ending_back is built from the full scr_w by scr_h at
		// the origin.
		float top = scr_hc - size.h / 2;
		float left = scr_wc - size.w / 2;
		ending_desc = new GuiUtils(left, top, size.w, size.h);

		size = Size.GetRectByWidth(scr_w * 1f, scr_h * 1f);
		top = 0;
		left = 0;
		ending_back = new GuiUtils(left, top, size.w, size.h);

		// 画像
		size = Size.GetRectByWidth(640, 400);
		// The image's top is 0.8 of its height above centre, and the caption's bottom edge rests
		// on the centre line.
		top = scr_hc - size.h * 0.8f;
		left = scr_wc - size.w / 2;
		ending_img = new GuiUtils(left, top, size.w, size.h);

		size = Size.GetRectByWidth(397, 50);
		top = scr_hc - size.h * 1.0f;
		left = scr_wc - size.w / 2;
		ending_str = new GuiUtils(left, top, size.w, size.h);
	}
}
