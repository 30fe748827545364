/*
 * Keeps one persistent instance that sets up log forwarding, the analytics session and the UI
 * language on first load; later copies destroy themselves. Each frame it maps the Escape key to
 * closing the topmost visible panel, checked in a fixed priority order, and quits only when none
 * is open. Losing focus during play triggers the pause click. Its screenshot method builds an
 * Android share intent carrying the score text and the saved screenshot image.
 */
using UnityEngine;

public class Core : MonoBehaviour
{
    public static Core inst { get; set; }
    
	public GoogleAnalyticsV3 ga;
    
	void Awake()
	{
		// Make instance
        if (inst == null)
        {
			// Only the first instance gets here, so log forwarding, the analytics session and the
			// language are set once per run.
			inst = this;
            DontDestroyOnLoad(gameObject);

            Application.logMessageReceived += Ngui.inst.ConsolePanel.HandleLog;
			
			ga.StartSession();			
			
			if(Application.systemLanguage == SystemLanguage.Russian)
				Localization.language = "Russian"; else
				Localization.language = "English";
        }
        else
			Destroy(gameObject);
	}
	
	void OnApplicationFocus(bool focus)
	{
		// Pauses only when the pause button exists and the resume panel is not already showing, so
		// pausing is not repeated.
		if(!focus && Ngui.inst.GamePanel.PausaBtn && !Ngui.inst.ResumePanel.Visible)
			Ngui.inst.GamePanel.PausaClick();
	}
		
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
		    // The first visible panel in this order is the one closed, so one Escape press closes
		    // one panel.
		    if(Ngui.inst.ResumePanel.Visible) Ngui.inst.ResumePanel.Close();
			else if(Ngui.inst.MsgCristalPanel.Visible) Ngui.inst.MsgCristalPanel.CloseClick();
			else if(Ngui.inst.MsgPanel.Visible) Ngui.inst.MsgPanel.CloseClick();
	    	else if(Ngui.inst.PlayersPanel.Visible) Ngui.inst.PlayersPanel.CloseClick();
			else if(Ngui.inst.PrizePanel.Visible) Ngui.inst.PrizePanel.CloseClick();
			else if(Ngui.inst.RandomPanel.Visible) Ngui.inst.RandomPanel.CloseClick();
			else if(Ngui.inst.TopScorePanel.Visible) Ngui.inst.TopScorePanel.CloseClick();
			else if(Ngui.inst.SummaryPanel.ScreenshotVisible) Ngui.inst.SummaryPanel.ScreenshotVisible = false;
			else if(Ngui.inst.SummaryPanel.Visible) Ngui.inst.SummaryPanel.OnRestartClick();
			else Application.Quit();
		}
	}
	
	void PostScreenshot()
	{
		// A missing key reads as 0 here.
		int topScore = PlayerPrefs.GetInt("TopScore");
		
		var mess = string.Format(Localization.Get("MsgShare"), Ngui.inst.GamePanel.Score, topScore);
		var subject = mess + "\nhttp://share.example/game";
		
		AndroidJavaClass jcIntent = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject jiIntent = new AndroidJavaObject("android.content.Intent");
		
		jiIntent.Call<AndroidJavaObject>("setAction", jcIntent.GetStatic<string>("ACTION_SEND"));
		
		jiIntent.Call<AndroidJavaObject>("putExtra", new object[] { jcIntent.GetStatic<string>("EXTRA_TEXT"), subject });
		
		jiIntent.Call<AndroidJavaObject>("setType", "image/jpg");
		
		AndroidJavaClass jcUri = new AndroidJavaClass("android.net.Uri");
		// Points at screenshot.jpg in persistent data; the share carries whatever image was last
		// written there.
		AndroidJavaObject jiUri = jcUri.CallStatic<AndroidJavaObject>("parse", "file://" + Application.persistentDataPath + "/screenshot.jpg");
		
		jiIntent.Call<AndroidJavaObject>("putExtra", new object[] { jcIntent.GetStatic<AndroidJavaObject>("EXTRA_STREAM"), jiUri } );
		
		// Starting the Activity
		
		var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The chooser uses the share message as its title.
		jo.Call("startActivity", jcIntent.CallStatic<AndroidJavaObject>("createChooser", jiIntent, mess));
	}
}
