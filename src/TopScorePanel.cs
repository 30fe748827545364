/*
 * Backs the top-score screen as an EZData context. Score lists are filled elsewhere and copied
 * into the bound Units collection by the refresh methods. Showing the panel asks the server for
 * top players and fills in the player name.
 */
using UnityEngine;
using System.Collections.Generic;
using EZData;

public class TopScorePanel : Context
{
    public List<ScoreData> topScores = new List<ScoreData>();
    public List<ScoreData> tournamentScores = new List<ScoreData>();
    readonly Property<string> _privatePlayerNameProperty = new Property<string>();

    public Property<string> PlayerNameProperty {
        get { return _privatePlayerNameProperty; }
    }

    public string PlayerName {
        get { return PlayerNameProperty.GetValue(); }
        set { PlayerNameProperty.SetValue(value); }
    }

    readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty {
        get { return _privateVisibleProperty; }
    }

    /// <summary>
    /// Showing the panel requests top players and sets the name and the input's default text; the
    /// helper component, if present, is enabled only while the panel is visible.
    /// </summary>
    public bool Visible {
        get { return VisibleProperty.GetValue(); }
        set { 
            VisibleProperty.SetValue(value);
            if (value)
            {
                SybetroServer.instance.GetTopPlayers();
                PlayerName = SybetroServer.instance.userName;
                if (TopScoreHelper.inst != null)
                    TopScoreHelper.inst.input.defaultText = PlayerName;
            }
            if (TopScoreHelper.inst != null)
                TopScoreHelper.inst.enabled = value;
        }
    }

    readonly Collection<ScoreItem> _privateUnits = new Collection<ScoreItem>(false);

    public Collection<ScoreItem> Units {
        get { return _privateUnits; }
    }

    public void CloseClick()
    {
        Visible = false;
    }

    public void RefreshTopScore()
    {
        RefreshList(topScores);
    }

    public void RefreshTournamentScore()
    {
        RefreshList(tournamentScores);
    }

    /// <summary>
    /// Clears Units and rebuilds it in list order with 1-based ranks, e.g. the third entry gets Id
    /// 3; an empty list leaves Units empty.
    /// </summary>
    void RefreshList(List<ScoreData> score)
    {
        Units.Clear();
        for (int i = 0; i < score.Count; i++)
        {
            Units.Add(new ScoreItem() { Id = (i + 1).ToString(), Name = score[i].name, Score = score[i].score });
        }
    }

    /// <summary>
    /// The score is kept as text and copied unchanged into ScoreItem.
    /// </summary>
    public class ScoreData
    {
        public string name;
        public string score;
    }
}
