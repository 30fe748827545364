// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable FunctionComplexityOverflow
// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable RedundantExplicitArrayCreation
public class PlayerItem : EZData.Context
{
    /// <summary>
    /// PlayerGO is the only Property&lt;GameObject&gt; here, the type that NguiGameObjectBinding
    /// looks up through its Path. Each Property is created once and is readonly, so bindings keep
    /// the same object.
    /// </summary>
    private readonly EZData.Property<UnityEngine.GameObject> _privatePlayerGOProperty = new EZData.Property<UnityEngine.GameObject>();
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    /// <summary>
    /// IsBuy is separate from the Player.isBuy flag that NguiGameObjectBinding reads each frame;
    /// nothing shown copies one into the other.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsBuyProperty = new EZData.Property<bool>();
    /// <summary>
    /// Sort and Id are ints and read 0 until set; the bools read false and the strings read null.
    /// </summary>
    private readonly EZData.Property<int> _privateSortProperty = new EZData.Property<int>();
    private readonly EZData.Property<bool> _privateIsActionProperty = new EZData.Property<bool>();
    /// <summary>
    /// Price and PriceAction are strings, so a label can bind to them as they are, without
    /// formatting; any arithmetic needs parsing first.
    /// </summary>
    private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePriceActionProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateIdProperty = new EZData.Property<int>();


    public EZData.Property<UnityEngine.GameObject> PlayerGOProperty
    {
        get { return _privatePlayerGOProperty; }
    }

    /// <summary>
    /// Like the other accessors, PlayerGO only forwards to GetValue and SetValue, so assigning it
    /// goes through the Property that bindings watch.
    /// </summary>
    public UnityEngine.GameObject PlayerGO
    {
        get { return PlayerGOProperty.GetValue(); }
        set { PlayerGOProperty.SetValue(value); }
}


    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }


    public EZData.Property<bool> IsBuyProperty
    {
        get { return _privateIsBuyProperty; }
    }

    public bool IsBuy
    {
        get { return IsBuyProperty.GetValue(); }
        set { IsBuyProperty.SetValue(value); }
    }


    public EZData.Property<int> SortProperty
    {
        get { return _privateSortProperty; }
    }

    public int Sort
    {
        get { return SortProperty.GetValue(); }
        set { SortProperty.SetValue(value); }
    }


    public EZData.Property<bool> IsActionProperty
    {
        get { return _privateIsActionProperty; }
    }

    public bool IsAction
    {
        get { return IsActionProperty.GetValue(); }
        set { IsActionProperty.SetValue(value); }
    }


    public EZData.Property<string> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }


    public EZData.Property<string> PriceActionProperty
    {
        get { return _privatePriceActionProperty; }
    }

    public string PriceAction
    {
        get { return PriceActionProperty.GetValue(); }
        set { PriceActionProperty.SetValue(value); }
    }


    public EZData.Property<int> IdProperty
    {
        get { return _privateIdProperty; }
    }

    public int Id
    {
        get { return IdProperty.GetValue(); }
        set { IdProperty.SetValue(value); }
    }



}
