using UnityEngine;
using System.Collections;

[System.Serializable]
public class Ending : MonoBehaviour
{
	public bool running = false;
	
	public AlpakaManager am;
	
	/// <summary>
	/// OnGUI compares ending_status against these fields, so they must stay distinct. They are
	/// public, so the Inspector can change them.
	/// </summary>
	public int ENDING_NONE = 0;
	public int ENDING_DESC = 1;
	public int ENDING_IMG = 2;
	public int ENDING_STR = 3;
	
	public int ending_status = 0;
	public int ending_type = 0;
	
	public Color color;
	public Color back_color;
	
	public float COLOR_TIME = 0.2f;
	
	public void Update ()
	{
		if(running)
		{
		}
	}
	
	/// <summary>
	/// The ending UI appears after 6 seconds. The background then fades in and is held opaque for 3
	/// seconds before the percentage and the sequence start. DoEnding is started rather than
	/// yielded, so this coroutine finishes as soon as it launches it.
	/// </summary>
	public IEnumerator EndingStart(int end_type)
	{
		ending_type = end_type;
		// The current ending is recorded before UpDateEndingPer runs, so it already counts toward
		// the shown percentage.
		Data.EndingEnable(ending_type);
		yield return new WaitForSeconds(6);
		GuiResources.StartEnding();
		running = true;
		
		back_color = new Color(1,1,1,0.2f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0.4f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0.8f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,1);
		yield return new WaitForSeconds(3);
		
		UpDateEndingPer();
		StartCoroutine(DoEnding());
	}
	
	public void UpDateEndingPer()
	{
		int per = 0;
		// Integer division drops the remainder for each ending, so the total reaches 100 only when
		// ENDING_MAX divides 100. With ENDING_MAX = 3, each enabled ending adds 33 and all three
		// give 99.
		for(int i = 0; i < Data.ENDING_MAX; ++i)
		{
			if(Data.ending_enabled[i] == Data.YES)
				per += 100 / Data.ENDING_MAX;
		}
		
		GuiResources.ending_per_num.SetNumber(per, true);
	}
	
	public IEnumerator DoEnding()
	{
		Textures.StartEndingDesc(ending_type);
		ending_status = ENDING_DESC;
		
		// Each fade steps alpha by 0.2 every COLOR_TIME. At 0.2 seconds, a fade in or out lasts
		// about one second.
		color = new Color(1,1,1,0.2f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.4f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.8f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,1);
		yield return new WaitForSeconds(COLOR_TIME);
		yield return new WaitForSeconds(15);
		
		// Only ending types 2 and 3 fade out game_main's music and play this component's own
		// audio. Other types skip the music swap and the four image screens.
		if(ending_type == 2 || ending_type == 3)
			am.game_main.StartCoroutine(am.game_main.StopBGM());
		color = new Color(1,1,1,0.8f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.4f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.2f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0);
		yield return new WaitForSeconds(COLOR_TIME);
		yield return new WaitForSeconds(2);
		
		if(ending_type == 2 || ending_type == 3)
		{
			StartCoroutine(PlayBGM());
			yield return new WaitForSeconds(2);
		}
		
		if(ending_type == 2 || ending_type == 3)
		{
			// Four images are shown per alpaka_type, indices 0 to 3. Each is held 10 seconds, with
			// 3 seconds of blank between them.
			Textures.StartEndingImg(Data.alpaka_type, 0);
			ending_status = ENDING_IMG;
			
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,1);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(10);
			
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(3);
			
			
			Textures.StartEndingImg(Data.alpaka_type, 1);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,1);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(10);
			
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(3);
			
			
			Textures.StartEndingImg(Data.alpaka_type, 2);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,1);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(10);
			
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(3);
			
			
			Textures.StartEndingImg(Data.alpaka_type, 3);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,1);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(10);
			
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(3);
			
			
			Textures.StartEndingStr(0);
			ending_status = ENDING_STR;
			
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,1);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(5);
			
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(3);
		}
		
		// Only the English prefix gets an extra string screen before the final one.
		if(Data.prefix == "_en")
		{
			Textures.StartEndingEnglishStr();
			ending_status = ENDING_STR;
			
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,1);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(5);
			
			color = new Color(1,1,1,0.8f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.6f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.4f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0.2f);
			yield return new WaitForSeconds(COLOR_TIME);
			color = new Color(1,1,1,0);
			yield return new WaitForSeconds(COLOR_TIME);
			yield return new WaitForSeconds(3);
		}
		
		Textures.StartEndingStr(1);
		ending_status = ENDING_STR;
		
		color = new Color(1,1,1,0.2f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.4f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.8f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,1);
		yield return new WaitForSeconds(COLOR_TIME);
		yield return new WaitForSeconds(5);
		
		color = new Color(1,1,1,0.8f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.4f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0.2f);
		yield return new WaitForSeconds(COLOR_TIME);
		color = new Color(1,1,1,0);
		yield return new WaitForSeconds(COLOR_TIME);
		yield return new WaitForSeconds(3);
		
		// StopBGM is started without waiting. The background fade and EndingReturn follow about
		// 2.8 seconds later, while the music is still fading.
		StartCoroutine(StopBGM());
		// Status is cleared before the background fades, so only the background is drawn during
		// that fade.
		ending_status = ENDING_NONE;
		
		yield return new WaitForSeconds(2);
		
		back_color = new Color(1,1,1,0.8f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0.4f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0.2f);
		yield return new WaitForSeconds(COLOR_TIME);
		back_color = new Color(1,1,1,0);
		
		// Drawing stops here, and control returns to game_main.
		running = false;
		am.game_main.EndingReturn();
	}
	
	public IEnumerator PlayBGM()
	{
		// When volume is off, nothing plays and the coroutine ends at once.
		if(Data.volume_off == Data.NO)
		{
			audio.volume = 0.5f;
			audio.Play();
			yield return new WaitForSeconds(0.1f);
			audio.volume = 0.6f;
			yield return new WaitForSeconds(0.1f);
			
			audio.volume = 0.7f;
			yield return new WaitForSeconds(0.1f);
			audio.volume = 0.8f;
			yield return new WaitForSeconds(0.1f);
			audio.volume = 0.9f;
			yield return new WaitForSeconds(0.1f);
			audio.volume = 1;
		}
	}
	
	/// <summary>
	/// The fade takes about 8.6 seconds in all. Volume is reset to 1 after Stop so the source is
	/// not left near silent.
	/// </summary>
	public IEnumerator StopBGM()
	{
		audio.volume = 0.9f;
		yield return new WaitForSeconds(0.5f);
		audio.volume = 0.8f;
		yield return new WaitForSeconds(0.5f);
		audio.volume = 0.7f;
		yield return new WaitForSeconds(0.5f);
		audio.volume = 0.6f;
		yield return new WaitForSeconds(0.8f);
		audio.volume = 0.5f;
		yield return new WaitForSeconds(0.8f);
		audio.volume = 0.4f;
		yield return new WaitForSeconds(1.3f);
		audio.volume = 0.3f;
		yield return new WaitForSeconds(1.3f);
		audio.volume = 0.2f;
		yield return new WaitForSeconds(1.4f);
		audio.volume = 0.1f;
		yield return new WaitForSeconds(1.5f);
		
		audio.Stop();
		audio.volume = 1.0f;
	}
	
	public void OnGUI()
	{
		// The background is drawn first so the description, image or string appears on top of it.
		// With ENDING_NONE only the background is drawn.
		if(running)
		{
			GuiResources.ending_back.DrawWithColor(back_color, Textures.ending_back);
			if(ending_status == ENDING_DESC)
				GuiResources.ending_desc.DrawWithColor(color, Textures.ending);
			else if(ending_status == ENDING_IMG)
				GuiResources.ending_img.DrawWithColor(color, Textures.ending);
			else if(ending_status == ENDING_STR)
				GuiResources.ending_str.DrawWithColor(color, Textures.ending);
		}
	}
}
