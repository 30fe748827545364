// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable FunctionComplexityOverflow
// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable RedundantExplicitArrayCreation
public class ScoreItem : EZData.Context
{
    /// <summary>
    /// All three values, including Id and Score, are strings, so bound labels show them verbatim;
    /// sorting or comparing by score needs parsing first.
    /// </summary>
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateIdProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateScoreProperty = new EZData.Property<string>();


    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }


    public EZData.Property<string> IdProperty
    {
        get { return _privateIdProperty; }
    }

    public string Id
    {
        get { return IdProperty.GetValue(); }
        set { IdProperty.SetValue(value); }
    }


    public EZData.Property<string> ScoreProperty
    {
        get { return _privateScoreProperty; }
    }

    /// <summary>
    /// This Score is a string while GamePanel.Score is an int, so copying one into the other needs
    /// a conversion.
    /// </summary>
    public string Score
    {
        get { return ScoreProperty.GetValue(); }
        set { ScoreProperty.SetValue(value); }
}



}
