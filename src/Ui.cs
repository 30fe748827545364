/*
 * Root EZData context that creates each UI panel context once in its constructor and exposes each
 * one through a property. Because every setter is private, only this class can assign the panels,
 * and outside code reads the same instances for the object's lifetime.
 */
using EZData;

public class Ui : Context {
    public PlayersPanel PlayersPanel { get; private set; }
	public MainMenuPanel MainMenuPanel { get; private set; }
	public SummaryPanel SummaryPanel { get; private set; }
	public GamePanel GamePanel { get; private set; }
    public ConsolePanel ConsolePanel { get; private set; }
    public RandomPanel RandomPanel { get; private set; }
    public PrizePanel PrizePanel { get; private set; }
    public LoadPanel LoadPanel { get; private set; }
    public PausaPanel PausaPanel { get; private set; }

    public TutorialPanel TutorialPanel { get; private set; }
    public MsgCristalPanel MsgCristalPanel { get; private set; }
    public MsgPanel MsgPanel { get; private set; }
    public TopScorePanel TopScorePanel { get; private set; }
    public ResumePanel ResumePanel { get; private set; }
    public BonusPanel BonusPanel { get; private set; }
    public OfferPanel OfferPanel { get; private set; }

    /// <summary>
    /// Every panel is created here, so each property is non-null as soon as the Ui object exists.
    /// </summary>
    public Ui()
    {
        PlayersPanel = new PlayersPanel();
        MainMenuPanel = new MainMenuPanel();
        SummaryPanel = new SummaryPanel();
        GamePanel = new GamePanel();
        ConsolePanel = new ConsolePanel();
        RandomPanel = new RandomPanel();
        PrizePanel = new PrizePanel();
        LoadPanel = new LoadPanel();
        PausaPanel = new PausaPanel();
        TutorialPanel = new TutorialPanel();
        MsgCristalPanel = new MsgCristalPanel();
        MsgPanel = new MsgPanel();
        TopScorePanel = new TopScorePanel();
        ResumePanel = new ResumePanel();
        BonusPanel = new BonusPanel();
        OfferPanel = new OfferPanel();
    }
}
