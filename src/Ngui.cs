/*
 * Builds the single Ui data context and exposes it through statics, along with a set of EZData
 * panel contexts the UI binds to. Ngui.Awake creates the Ui, takes the UiAnimator from the same
 * GameObject and passes the Ui to the root view. Each panel exposes Property objects behind plain
 * accessors. Its click handlers flip Visible on itself and on other panels reached through
 * Ngui.inst, and some also pause time, log analytics or start a purchase. Because panels reach one
 * another only through Ngui.inst, any handler that uses it needs Awake to have run first.
 */
using UnityEngine;

public class Ngui : MonoBehaviour
{
	/// <summary>
	/// Set only by the first Ngui to wake; null if that GameObject has no UiAnimator component.
	/// </summary>
	public static UiAnimator animator;

	/// <summary>
	/// Must be assigned in the inspector; Awake calls SetContext on it without a null check.
	/// </summary>
	public NguiRootContext View;

	void Awake(){
		// A second Ngui returns here before touching its own View, so the first Ui stays the only
		// one and later views are never given a context.
		if(inst != null) return;

		inst = new Ui();
		animator = gameObject.GetComponent<UiAnimator>();
		View.SetContext(inst);
	}

	/// <summary>
	/// Null until the first Awake; panel handlers dereference it directly.
	/// </summary>
	public static Ui inst;
}

/// <summary>
/// Static counters are shared by all instances. Changing them does not update Num until Refresh
/// runs. With collected 3, Num reads "3 / 10".
/// </summary>
public class BonusPanel : EZData.Context{
    /// <summary>
    /// collected starts at 0, so a fresh BonusPanel reads "0 / 10".
    /// </summary>
    public static int total = 10;
    public static int collected;

    private readonly EZData.Property<string> _privateNumProperty = new EZData.Property<string>();

    public BonusPanel()
    {
        // Setting Num here means the bound label has text from construction on, not null.
        Refresh();
    }

    public EZData.Property<string> NumProperty
    {
        get { return _privateNumProperty; }
    }

    public string Num
    {
        get { return NumProperty.GetValue(); }
        set { NumProperty.SetValue(value); }
    }

    public void Refresh()
    {
        Num = collected + " / " + total;
    }
}


public class ConsolePanel : EZData.Context{

	private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Collection<ConsoleItem> _privateConsoleList = new EZData.Collection<ConsoleItem>(false);

	public EZData.Property<bool> VisibleProperty
	{
		get { return _privateVisibleProperty; }
	}

	public bool Visible
	{
		get { return VisibleProperty.GetValue(); }
		set { VisibleProperty.SetValue(value); }
	}

	public EZData.Collection<ConsoleItem> ConsoleList
	{
		get { return _privateConsoleList; }
	}

	/// <summary>
	/// The parameters match Unity's log callback. Only the message is kept; stackTrace and type are
	/// ignored, and no Color is set. Each call appends one item and nothing shown removes any.
	/// </summary>
	public void HandleLog(string logString, string stackTrace, LogType type)
	{
		ConsoleList.Add(new ConsoleItem{ Text = logString});
	}

	public void CloseClick() { 
		Visible = false;
	}

	public void OpenClick()
	{
		// Toggles rather than sets, so a second press of the open button hides the console.
		Visible = !Visible;
	}

	public string output = string.Empty;
	public string stack = string.Empty;
}
public class GamePanel : EZData.Context{

    private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privatePausaBtnProperty = new EZData.Property<bool>();
    private readonly EZData.Property<int> _privateScoreProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateTopScoreProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateCoinsProperty = new EZData.Property<int>();

    /// <summary>
    /// Pushes 0 through SetValue; the other properties are left at their defaults.
    /// </summary>
    public GamePanel()
    {
        Score = 0;
    }

    public EZData.Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    public EZData.Property<bool> PausaBtnProperty
    {
        get { return _privatePausaBtnProperty; }
    }

    public bool PausaBtn
    {
        get { return PausaBtnProperty.GetValue(); }
        set { PausaBtnProperty.SetValue(value); }
    }

    public EZData.Property<int> ScoreProperty
    {
        get { return _privateScoreProperty; }
    }

    public int Score
    {
        get { return ScoreProperty.GetValue(); }
        set { ScoreProperty.SetValue(value); }
    }

    public EZData.Property<string> TopScoreProperty
    {
        get { return _privateTopScoreProperty; }
    }

    public string TopScore
    {
        get { return TopScoreProperty.GetValue(); }
        set { TopScoreProperty.SetValue(value); }
    }

    public EZData.Property<int> CoinsProperty
    {
        get { return _privateCoinsProperty; }
    }

    public int Coins
    {
        get { return CoinsProperty.GetValue(); }
        set { CoinsProperty.SetValue(value); }
    }

    /// <summary>
    /// A timeScale of 0 makes Time.deltaTime 0, which also halts time-scaled motion such as the
    /// preview spin; nothing here sets the scale back.
    /// </summary>
    public void PausaClick()
    {
        Time.timeScale = 0;
        Visible = false;
        Ngui.inst.PausaPanel.Visible = true;
    }

    /// <summary>
    /// Only forwards to the store singleton; no result is handled here.
    /// </summary>
    public void BuyClick200()
    {
        Debug.Log("BuyClick200");
        MySoomlaStore.inst.Buy200();
    }
}
public class LoadPanel : EZData.Context{

    private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateVisibleSpriteProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateConnectionVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateLoadTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Hides the panel; since the Visible setter plays sound only for true, hiding is silent.
    /// </summary>
    public void OnLoadAnimation()
    {
        Debug.Log("OnLoadAnimation");
        Visible = false;
    }

    public EZData.Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
	{
		get { return VisibleProperty.GetValue(); }
		set
		{
			VisibleProperty.SetValue(value);
            // Runs on every assignment of true, even if the panel is already visible, and only
            // after the value is stored; it is skipped while Sounds.inst is null.
            if (value && Sybetro.Sounds.inst != null)
            {
                Sybetro.Sounds.Play(Sybetro.Sounds.inst.FollyRoad);
            }
		}
	}

    public EZData.Property<bool> VisibleSpriteProperty
    {
        get { return _privateVisibleSpriteProperty; }
    }

    public bool VisibleSprite
    {
        get { return VisibleSpriteProperty.GetValue(); }
        set { VisibleSpriteProperty.SetValue(value); }
    }

    public EZData.Property<bool> ConnectionVisibleProperty
    {
        get { return _privateConnectionVisibleProperty; }
    }

    public bool ConnectionVisible
    {
        get { return ConnectionVisibleProperty.GetValue(); }
        set { ConnectionVisibleProperty.SetValue(value); }
    }

    public EZData.Property<string> LoadTextProperty
    {
        get { return _privateLoadTextProperty; }
    }

    public string LoadText
    {
        get { return LoadTextProperty.GetValue(); }
        set { LoadTextProperty.SetValue(value); }
    }
}
public class MainMenuPanel : EZData.Context {

	private readonly EZData.Property<bool> _privateFBLoginProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();

	public EZData.Property<bool> FBLoginProperty
	{
		get { return _privateFBLoginProperty; }
	}

	public bool FBLogin
	{
		get { return FBLoginProperty.GetValue(); }
		set { FBLoginProperty.SetValue(value); }
	}

	public EZData.Property<bool> VisibleProperty
	{
		get { return _privateVisibleProperty; }
	}

	public bool Visible
	{
		get { return VisibleProperty.GetValue(); }
		set { VisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Order: log the event, hide the menu, enable the player, play the FollyText animation
	/// forward, then show the pause button on the game panel.
	/// </summary>
	public void GameClick()
	{
		GoogleAnalyticsV3.instance.LogEvent("Game", "GameClick", "GameClick", 1);
		Visible = false;
		Sybetro.GameLogic.inst.EnabledPlayer();

		ActiveAnimation.Play(Ngui.animator.FollyText, "FollyText", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);

		Ngui.inst.GamePanel.PausaBtn = true;

	}

	public void FBLogoutClick()
	{
	}

	public void FBLoginClick()
	{
	}

	/// <summary>
	/// Besides showing PlayersPanel and calling its PlayersClick, this hides the load, menu and
	/// game panels. IsOnline is copied once from the server at click time and is not kept in sync
	/// here.
	/// </summary>
	public void PlayersClick()
	{
		GoogleAnalyticsV3.instance.LogEvent("Game", "PlayersClick", "PlayersClick", 1);
		Visible = false;
		Ngui.inst.PlayersPanel.Visible = true;
		Ngui.inst.PlayersPanel.PlayersClick();

		Ngui.inst.LoadPanel.Visible = false;
		Ngui.inst.MainMenuPanel.Visible = false;
		Ngui.inst.GamePanel.Visible = false;

		Ngui.inst.PlayersPanel.IsOnline = SybetroServer.instance.isOnline;
	}
}
public class MsgCristalPanel : EZData.Context{

	private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();

	public EZData.Property<bool> VisibleProperty
	{
		get { return _privateVisibleProperty; }
	}

	public bool Visible
	{
		get { return VisibleProperty.GetValue(); }
		set { VisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Hides this message before handing over to PlayersPanel.PlatinumClick.
	/// </summary>
	public void BuyClick()
	{
		Visible = false;

		Ngui.inst.PlayersPanel.PlatinumClick();
	}

	/// <summary>
	/// Closing also clears ResumePanel.Pause.
	/// </summary>
	public void CloseClick()
	{
		Visible = false;
		Ngui.inst.ResumePanel.Pause = false;
	}
}
public class MsgPanel : EZData.Context{

	private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public EZData.Property<bool> VisibleProperty
	{
		get { return _privateVisibleProperty; }
	}

	public bool Visible
	{
		get { return VisibleProperty.GetValue(); }
		set { VisibleProperty.SetValue(value); }
	}

	public EZData.Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	/// <summary>
	/// Text is set before Visible, so the panel appears with the new text already in place.
	/// </summary>
	public void Show(string text)
	{
		Text = text;
		Visible = true;
	}

	public void CloseClick()
	{
		Visible = false;
	}
}
