/*
 * Renders a nullable-decimal number input that updates its bound value on every keystroke instead
 * of on change, parsing the text through InputNumber's CurrentValueAsString.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public class InputNumberOnInput : InputNumber<decimal?>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "input");
        __builder.AddMultipleAttributes(1, this.AdditionalAttributes);
        __builder.AddAttribute(2, "class", this.CssClass);
        __builder.AddAttribute(3, "value", BindConverter.FormatValue(this.CurrentValueAsString));
        // Setting CurrentValueAsString runs InputNumber's parsing and validation, so bad text is
        // flagged as it is typed.
        __builder.AddAttribute(4, "oninput", EventCallback.Factory.CreateBinder(this, __value => this.CurrentValueAsString = __value, this.CurrentValueAsString));
        // Marks the value attribute as updated by the handler, so a re-render does not overwrite
        // the text being typed.
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
    }
}
