// Stand-in for Blazorise (a paid licence): what MyApiKeys uses, as plain HTML.
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Blazorise;

public enum AddonType { Body, End }
public enum Color { Secondary }
public enum DateInputMode { DateTime }
public enum IconName { Add, Check, Download, Search, Times }
public enum SortDirection { None, Ascending, Descending }
public enum TextColor { Success, Danger }
public enum ValidationMode { Auto }

/// <summary>
/// Emits plain elements without CSS classes in this stub, whereas Blazorise gives each component
/// its styling classes.
/// </summary>
public abstract class Tag(string element) : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; }

    protected virtual bool Hidden => false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, element);
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "hidden", Hidden);
        builder.AddEventPreventDefaultAttribute(3, "onsubmit", element == "form");
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}

public class Card() : Tag("div");
public class CardHeader() : Tag("div");
public class CardBody() : Tag("div");
public class Row() : Tag("div");
public class Column() : Tag("div");
public class Form() : Tag("form");
public class Addons() : Tag("div");

public class Addon() : Tag("span")
{
    [Parameter]
    public AddonType AddonType { get; set; }
}

public class Field() : Tag("div");
public class FieldLabel() : Tag("label");
public class Feedback() : Tag("div");

public class ModalContent() : Tag("div")
{
    [Parameter]
    public bool Centered { get; set; }
}

public class ModalHeader() : Tag("div");
public class ModalTitle() : Tag("h5");
public class ModalBody() : Tag("div");
public class ModalFooter() : Tag("div");

/// <summary>
/// Shows and hides only by toggling the hidden attribute here, whereas a Blazorise Modal renders
/// its own modal markup with backdrop and classes.
/// </summary>
public class Modal() : Tag("div")
{
    private bool visible;

    public Task Show() => SetVisible(true);

    public Task Hide() => SetVisible(false);

    protected override bool Hidden => !visible;

    private Task SetVisible(bool value)
    {
        visible = value;
        return InvokeAsync(StateHasChanged);
    }
}

/// <summary>
/// Color is ignored in this stub, whereas Blazorise turns it into a colour class on the button.
/// </summary>
public class Button : ComponentBase
{
    [Parameter]
    public Color Color { get; set; }

    [Parameter]
    public EventCallback Clicked { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "onclick", Clicked);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

public class CloseButton : Button
{
    protected override void OnParametersSet() => ChildContent = builder => builder.AddContent(0, "×");
}

public class Icon : ComponentBase
{
    [Parameter]
    public IconName Name { get; set; }

    [Parameter]
    public TextColor TextColor { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; }

    /// <summary>
    /// Writes a plain character and ignores TextColor, whereas a Blazorise Icon renders an
    /// icon-font element with colour classes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "i");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddContent(2, Name switch { IconName.Add => "+", IconName.Check => "✓", IconName.Download => "⤓", IconName.Search => "⌕", _ => "✗" });
        builder.CloseElement();
    }
}

public abstract class InputEdit<TValue> : ComponentBase
{
    [CascadingParameter]
    public Validation Validation { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; }

    protected abstract Expression<Func<TValue>> ValueExpression { get; }

    protected override void OnParametersSet()
    {
        if (Validation != null && ValueExpression != null)
        {
            Validation.FieldName = FieldIdentifier.Create(ValueExpression).FieldName;
        }
    }

    protected void BuildInput(RenderTreeBuilder builder, string type, string valueAttribute, object value, EventCallback<TValue> valueChanged)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", type);
        builder.AddMultipleAttributes(2, Attributes);
        builder.AddAttribute(3, valueAttribute, value);
        builder.AddAttribute(4, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
        {
            BindConverter.TryConvertTo<TValue>(e.Value, CultureInfo.InvariantCulture, out var newValue);
            return valueChanged.InvokeAsync(newValue);
        }));
        builder.CloseElement();
        builder.AddContent(5, ChildContent);
    }
}

public class TextEdit : InputEdit<string>
{
    [Parameter]
    public string Text { get; set; }

    [Parameter]
    public EventCallback<string> TextChanged { get; set; }

    [Parameter]
    public Expression<Func<string>> TextExpression { get; set; }

    protected override Expression<Func<string>> ValueExpression => TextExpression;

    protected override void BuildRenderTree(RenderTreeBuilder builder) => BuildInput(builder, "text", "value", Text, TextChanged);
}

public class Check<TValue> : InputEdit<TValue>
{
    [Parameter]
    public TValue Checked { get; set; }

    [Parameter]
    public EventCallback<TValue> CheckedChanged { get; set; }

    [Parameter]
    public Expression<Func<TValue>> CheckedExpression { get; set; }

    protected override Expression<Func<TValue>> ValueExpression => CheckedExpression;

    protected override void BuildRenderTree(RenderTreeBuilder builder) => BuildInput(builder, "checkbox", "checked", Checked, CheckedChanged);
}

public class DateEdit<TValue> : InputEdit<TValue>
{
    [Parameter]
    public TValue Date { get; set; }

    [Parameter]
    public EventCallback<TValue> DateChanged { get; set; }

    [Parameter]
    public Expression<Func<TValue>> DateExpression { get; set; }

    [Parameter]
    public DateInputMode InputMode { get; set; }

    protected override Expression<Func<TValue>> ValueExpression => DateExpression;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        BuildInput(builder, "datetime-local", "value", Date is DateTime date ? date.ToString("yyyy-MM-ddTHH:mm") : null, DateChanged);
    }
}

public abstract class CascadingSelf<TSelf> : ComponentBase where TSelf : CascadingSelf<TSelf>
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<TSelf>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", ChildContent);
        builder.CloseComponent();
    }
}

public class Validations : CascadingSelf<Validations>
{
    private readonly List<Validation> validations = [];

    /// <summary>
    /// Mode and ValidateOnLoad are ignored here, so fields are checked only when ValidateAll runs.
    /// Blazorise in Auto mode also validates as values change.
    /// </summary>
    [Parameter]
    public ValidationMode Mode { get; set; }

    [Parameter]
    public object Model { get; set; }

    [Parameter]
    public bool ValidateOnLoad { get; set; }

    internal void Add(Validation validation) => validations.Add(validation);

    public Task<bool> ValidateAll() => Task.FromResult(validations.Select(v => v.Validate()).ToList().TrueForAll(valid => valid));

    public Task ClearAll()
    {
        validations.ForEach(v => v.Show([]));
        return Task.CompletedTask;
    }
}

public class Validation : CascadingSelf<Validation>
{
    [CascadingParameter]
    public Validations Validations { get; set; }

    internal string FieldName { get; set; }

    internal List<string> Messages { get; private set; } = [];

    internal event Action Changed;

    protected override void OnInitialized() => Validations.Add(this);

    internal bool Validate()
    {
        var model = Validations.Model;
        var results = new List<ValidationResult>();
        if (FieldName != null)
        {
            var value = model.GetType().GetProperty(FieldName).GetValue(model);
            Validator.TryValidateProperty(value, new ValidationContext(model) { MemberName = FieldName }, results);
        }

        Show(results.Select(r => r.ErrorMessage).ToList());
        return results.Count == 0;
    }

    internal void Show(List<string> messages)
    {
        Messages = messages;
        Changed?.Invoke();
    }
}

public class ValidationError : ComponentBase
{
    [CascadingParameter]
    public Validation Validation { get; set; }

    protected override void OnInitialized() => Validation.Changed += StateHasChanged;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var message in Validation.Messages)
        {
            builder.OpenElement(0, "div");
            builder.AddContent(1, message);
            builder.CloseElement();
        }
    }
}
