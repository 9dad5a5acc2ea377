// Stand-in for CommunityToolkit.WinUI.Controls.SwitchPresenter and Case (packages
// CommunityToolkit.WinUI.Controls.*, not served here); not the real library. Shows the content
// of the case whose Value matches the presenter's Value (compared as text), else the default case.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;

namespace CommunityToolkit.WinUI.Controls;

[ContentProperty(Name = nameof(SwitchCases))]
public partial class SwitchPresenter : ContentPresenter
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(object), typeof(SwitchPresenter), new PropertyMetadata(null, (d, _) => ((SwitchPresenter)d).Evaluate()));

    public static readonly DependencyProperty TargetTypeProperty = DependencyProperty.Register(
        nameof(TargetType), typeof(Type), typeof(SwitchPresenter), new PropertyMetadata(null));

    public static readonly DependencyProperty SwitchCasesProperty = DependencyProperty.Register(
        nameof(SwitchCases), typeof(CaseCollection), typeof(SwitchPresenter), new PropertyMetadata(null));

    public SwitchPresenter()
    {
        var cases = new CaseCollection();
        cases.VectorChanged += (_, _) => Evaluate();
        SwitchCases = cases;
    }

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public Type TargetType
    {
        get => (Type)GetValue(TargetTypeProperty);
        set => SetValue(TargetTypeProperty, value);
    }

    public CaseCollection SwitchCases
    {
        get => (CaseCollection)GetValue(SwitchCasesProperty);
        set => SetValue(SwitchCasesProperty, value);
    }

    public Case CurrentCase { get; private set; }

    private void Evaluate()
    {
        Case match = null, fallback = null;
        // Values are matched as ordinal text here, and TargetType is never read; the toolkit's
        // presenter converts each case value to TargetType (or to the value's type) before
        // comparing.
        string value = Value?.ToString();
        foreach (var item in SwitchCases ?? new CaseCollection())
        {
            if (item is not Case c) continue;
            if (c.IsDefault) fallback ??= c;
            if (value != null && string.Equals(c.Value?.ToString(), value, StringComparison.Ordinal))
            {
                match = c;
                break;
            }
        }
        CurrentCase = match ?? fallback;
        Content = CurrentCase?.Content;
    }
}

[ContentProperty(Name = nameof(Content))]
public partial class Case : DependencyObject
{
    public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
        nameof(Content), typeof(object), typeof(Case), new PropertyMetadata(null));

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(object), typeof(Case), new PropertyMetadata(null));

    public static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register(
        nameof(IsDefault), typeof(bool), typeof(Case), new PropertyMetadata(false));

    public object Content
    {
        get => GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public bool IsDefault
    {
        get => (bool)GetValue(IsDefaultProperty);
        set => SetValue(IsDefaultProperty, value);
    }
}

public partial class CaseCollection : DependencyObjectCollection
{
}
