// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable FunctionComplexityOverflow
// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable RedundantExplicitArrayCreation
public class ConsoleItem : EZData.Context
{
    /// <summary>
    /// Both Property objects are created once and are readonly, so a binding that holds
    /// TextProperty or ColorProperty keeps seeing the same object for the item's lifetime.
    /// </summary>
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<UnityEngine.Color> _privateColorProperty = new EZData.Property<UnityEngine.Color>();


    public EZData.Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    /// <summary>
    /// Text and Color only forward to GetValue and SetValue on those objects.
    /// ConsolePanel.HandleLog sets only Text, so Color keeps its default.
    /// </summary>
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
}


    public EZData.Property<UnityEngine.Color> ColorProperty
    {
        get { return _privateColorProperty; }
    }

    public UnityEngine.Color Color
    {
        get { return ColorProperty.GetValue(); }
        set { ColorProperty.SetValue(value); }
    }



}
