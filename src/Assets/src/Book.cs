/*
 * Shows the collection book in three views: type 0 pages, type 1 pages and rare pages, cycled with
 * the type button. Open dims the ambient light, takes its starting page from the current level,
 * type and rarity in Data, and starts the textures, GUI layout and web view. Update plays a click
 * when the mouse is pressed and changes pages when it is released, and OnGUI draws the normal or
 * rare view each frame. page_prev remembers the last page of each view, so switching back returns
 * to it. Close restores the light, resumes the game and destroys this object.
 */
using UnityEngine;

[System.Serializable]
public class Book : MonoBehaviour
{
	public bool running;
	public GameMain game_main;

	public int page;
	public bool first_to_click = true;

	/// <summary>
	/// These are indices into page_prev and the return values of InvalidBookChg. BOOK_TO_NONE means
	/// no switch is possible.
	/// </summary>
	public int BOOK_TO_1 = 0;
	public int BOOK_TO_2 = 1;
	public int BOOK_TO_RARE = 2;
	public int BOOK_TO_NONE = 100;

	public int[] page_prev;
	public int book_type;
	public int rare_type;

	/// <summary>
	/// Field initializers run before this body, so BOOK_TO_RARE is already 2 here and page_prev
	/// gets three entries, one per view.
	/// </summary>
	public Book()
	{
		page_prev = new int[BOOK_TO_RARE+1];
	}

	public virtual void Open(GameMain gm)
	{
		RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);

		this.game_main = gm;
		
		this.first_to_click = true;
		this.page = Data.level;
		book_type = Data.alpaka_type;
		rare_type = Data.rare;

		// By default the rare and type 0 views start at page 0 and type 1 at page 1, which matches
		// the prev button's lower limit for type 1. The view being opened then remembers the
		// current page.
		page_prev[BOOK_TO_RARE] = 0;
		page_prev[BOOK_TO_1] = 0;
		page_prev[BOOK_TO_2] = 1;

		if (rare_type==Data.YES) {
			page = Data.rare_level;
			page_prev[BOOK_TO_RARE] = page;
		}
		else if (book_type==0)
			page_prev[BOOK_TO_1] = page;
		else
			page_prev[BOOK_TO_2] = page;


		Textures.StartBook();
		Textures.ChangeBookPage(rare_type, book_type, page);
		
		GuiResources.StartBook();
		GuiResources.ChangeBookPage(rare_type, book_type, page);

		this.running = true;
		
		WebMediator.PreloadNendWeb();
	}
	
	public virtual void Update()
	{
		if (!running) return;		
		if (Input.GetMouseButtonUp(0))
		{
			// Input.mousePosition has a bottom-left origin while GUI rects use a top-left one, so
			// y is flipped before hit-testing.
			Vector3 pos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (GuiResources.book_b_back.rect.Contains(pos))
			{
				Close();
			}
			else if (GuiResources.book_b_prev.rect.Contains(pos))
			{
				if (rare_type==Data.NO) {
					// Type 0 pages go down to 0, while type 1 pages stop at 1.
					if ((book_type==0 && page>0) || (book_type==1 && page>1)) {
						page--;
						Textures.ChangeBookPage(rare_type, book_type, page);
						GuiResources.ChangeBookPage(rare_type, book_type, page);
					}
				}
				else {
					if (page>0) {
						page--;
						Textures.ChangeBookPage(rare_type, book_type, page);
						GuiResources.ChangeBookPage(rare_type, book_type, page);
					}
				}
			}
			else if (GuiResources.book_b_next.rect.Contains(pos))
			{
				if (rare_type==Data.NO) {
					// Next moves only to an unlocked page below LEVEL_MAX. Rare pages can be
					// browsed up to RARE_MAX - 1 whether unlocked or not, and OnRareGUI draws
					// locked ones as silhouettes.
					if (page!=(Data.LEVEL_MAX-1) && 
					    (Data.level_enabled[book_type, page+1]==Data.YES)) {
						page++;
						Textures.ChangeBookPage(rare_type, book_type, page);
						GuiResources.ChangeBookPage(rare_type, book_type, page);
					}
				}
				else {
					if ((page+1)<Data.RARE_MAX) {
						page++;
						Textures.ChangeBookPage(rare_type, book_type, page);
						GuiResources.ChangeBookPage(rare_type, book_type, page);
					}
				}
			}
			else if (GuiResources.book_b_type.rect.Contains(pos))
			{
				// InvalidBookChg(true) switches the view and the page, and textures are redrawn
				// only when a switch took place.
				int to = InvalidBookChg(true);
				if (to!=BOOK_TO_NONE) {
					Textures.ChangeBookPage(rare_type, book_type, page);
					GuiResources.ChangeBookPage(rare_type, book_type, page);
				}
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			Vector3 pos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (GuiResources.book_b_back.rect.Contains(pos)) {
				game_main.PlayClick();
			}
			else if (GuiResources.book_b_prev.rect.Contains(pos)) {
				if (page>0)
				game_main.PlayClick();
			}
			else if (GuiResources.book_b_next.rect.Contains(pos)) {
				if ((page!=(Data.LEVEL_MAX-1)) && 
				    (Data.level_enabled[book_type, page+1]==Data.YES))
				game_main.PlayClick();
			}
			else if (GuiResources.book_b_type.rect.Contains(pos))
			{
				game_main.PlayClick();
			}
		}
	}

	public virtual void Close()
	{
		WebMediator.RemoveNendWeb();
		RenderSettings.ambientLight = new Color(1, 1, 1, 1);

		this.running = false;
		this.page = 0;
		Textures.StopBook();
		game_main.Resume(false);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Picks the next view in the cycle type 0 → type 1 → rare → type 0 and returns its BOOK_TO
	/// value. Type 1 is reached from type 0 only once level_enabled[1, 1] is YES; otherwise the
	/// result is BOOK_TO_NONE. With page_chg false nothing changes, so OnNormalGUI can ask whether
	/// the button is usable. For example, switching from type 1 page 4 stores 4 in
	/// page_prev[BOOK_TO_2] and loads the remembered rare page.
	/// </summary>
	public virtual int InvalidBookChg(bool page_chg)
	{
		int to = BOOK_TO_NONE;

		if (page_chg && rare_type==Data.YES) {
			int prev_page = page;
			page = page_prev[BOOK_TO_1];
			page_prev[BOOK_TO_RARE] = prev_page;

			// Leaving the rare view resets book_type to 0. Entering it leaves book_type at 1.
			rare_type = Data.NO;
			book_type = 0;
			to = BOOK_TO_1;
		}
		else if (book_type==0) {
			if (Data.level_enabled[1, 1]==Data.YES) {
				if (page_chg) {
					int prev_page = page;
					page = page_prev[BOOK_TO_2];
					page_prev[BOOK_TO_1] = prev_page;
					rare_type = Data.NO;
					book_type = 1;
				}
				to = BOOK_TO_2;
			}
		}
		else if (book_type==1) {
			if (page_chg) {
				int prev_page = page;
				page = page_prev[BOOK_TO_RARE];
				page_prev[BOOK_TO_2] = prev_page;
				rare_type = Data.YES;
			}
			to = BOOK_TO_RARE;
		}
		
		return to;
	}

	public virtual void OnNormalGUI()
	{
		GuiResources.book_back.Draw(Textures.book_back);
		GuiResources.book_alpaka.Draw(Textures.book_alpaka);
		GuiResources.book_desc.Draw(Textures.book_desc);

		GuiResources.book_b_back.Draw(Textures.back);
		// The type button is drawn at alpha 0.2 when no switch is available.
		if (InvalidBookChg(false)!=BOOK_TO_NONE)
			GuiResources.book_b_type.Draw(Textures.book_to);
		else
			GuiResources.book_b_type.DrawWithColor(new Color(1,1,1,0.2f), Textures.book_to);
			
		GuiResources.book_num_level.Draw(false);
		
		// The first class mark appears only for a LEVEL_CLASS value of 8 or more, while the second
		// is always drawn.
		if (Data.LEVEL_CLASS[book_type][page]>=8)
			GuiResources.book_class_1.Draw(Textures.book_class);

		GuiResources.book_class_2.Draw(Textures.book_class);
		
		GuiResources.book_num_h.Draw(false);
		GuiResources.book_num_w.Draw(false);
		
		if ((book_type==0 && page>0) || (book_type==1 && page>1))
			GuiResources.book_b_prev.Draw(Textures.prev);
		
		if (IsvalidNextDraw())
			GuiResources.book_b_next.Draw(Textures.next);
		else
			GuiResources.book_b_next.DrawWithColor(new Color(1,1,1,0.2f), Textures.next);

		// Marks the page that shows the player's current non-rare alpaca.
		if (Data.rare==Data.NO && Data.alpaka_type==book_type && Data.level==page)
			GuiResources.book_current.Draw(Textures.book_current);

		if (page==7)
			GuiResources.book_final.Draw(Textures.book_final);

		GuiResources.book_desc_title.Draw(Textures.book_desc_title);
		GuiResources.book_complete.Draw(Textures.book_complete);
		GuiResources.book_comp_num.Draw(false);
		GuiResources.book_turn.Draw(Textures.book_turn);
		GuiResources.book_turn_num.Draw(false);

		GuiResources.book_type.Draw(Textures.book_type);
	}

	public virtual void OnRareGUI()
	{
		GuiResources.book_back.Draw(Textures.book_back);

		GuiResources.book_num_level.Draw(false);
		
		// A rare page not yet unlocked shows placeholder marks and a darkened alpaca in place of
		// its class marks, numbers and current marker.
		if (Data.rare_enabled[page]==Data.NO) {
			GuiResources.book_num_level.Draw(false);
			GuiResources.book_class_none.Draw(Textures.mark_none);

			GuiResources.book_num_h_none.Draw(Textures.mark_none);
			GuiResources.book_num_w_none.Draw(Textures.mark_none);
			GuiResources.book_alpaka.DrawWithColor(new Color(0,0,0,0.3f), Textures.book_alpaka);
		}
		else {
			GuiResources.book_alpaka.Draw(Textures.book_alpaka);
			
			if (Data.LEVEL_CLASS_RARE[page]>=8)
				GuiResources.book_class_1.Draw(Textures.book_class);

			GuiResources.book_class_2.Draw(Textures.book_class);
			
			GuiResources.book_num_h.Draw(false);
			GuiResources.book_num_w.Draw(false);
			
			if (Data.rare==Data.YES && Data.rare_level==page)
				GuiResources.book_current.Draw(Textures.book_current);
		}
		GuiResources.book_desc.Draw(Textures.book_desc);

		GuiResources.book_b_back.Draw(Textures.back);
		
		if (page>0)
			GuiResources.book_b_prev.Draw(Textures.prev);
		
		if ((page+1)<Data.RARE_MAX)
			GuiResources.book_b_next.Draw(Textures.next);

		GuiResources.book_b_type.Draw(Textures.book_to);

		GuiResources.book_desc_title.Draw(Textures.book_desc_title);
		GuiResources.book_complete.Draw(Textures.book_complete);
		GuiResources.book_comp_num.Draw(false);
		GuiResources.book_turn.Draw(Textures.book_turn);
		GuiResources.book_turn_num.Draw(false);
			

		GuiResources.book_type.Draw(Textures.book_type);
		GuiResources.book_class_rare.Draw(Textures.book_class_rare);
	}

	/// <summary>
	/// Draws only while running and picks the view from rare_type.
	/// </summary>
	public virtual void OnGUI () {
		if(running) {
			if (rare_type==Data.NO)
				OnNormalGUI();
			else
				OnRareGUI();
		}
	}
	
	/// <summary>
	/// Returns true only when every level of every alpaca type is unlocked; any NO entry returns
	/// false at once.
	/// </summary>
	public virtual bool IsValidRareBook()
	{
		int i, j;
		for(i=0;i<Data.ALPAKA_TYPE_MAX;i++) {
			for(j=0;j<Data.LEVEL_MAX;j++) {
				if (Data.level_enabled[i,j]==Data.NO)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Uses the same test as the next button in Update for the normal views, and the dimmed next
	/// button is drawn when it fails.
	/// </summary>
	public virtual bool IsvalidNextDraw()
	{
		return (page+1)<Data.LEVEL_MAX && (Data.level_enabled[book_type, page+1]==Data.YES);
	}
}
