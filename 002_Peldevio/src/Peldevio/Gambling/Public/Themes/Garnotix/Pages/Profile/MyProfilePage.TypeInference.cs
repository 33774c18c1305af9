/*
 * Provides generic helpers that open Select, AutoCompleteSearch and ValidationMessage components,
 * with TItem and TValue inferred from the arguments passed in, so the caller never names those
 * types. Each Create method opens one component at sequence seq, adds each attribute at the
 * sequence passed beside it, and closes the component. Each CaptureParameters method copies its
 * arguments unchanged into its out parameters, with the type parameters inferred from the same
 * arguments. The twelve numbered ValidationMessage methods all forward to one private helper.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage;

/// <summary>
/// The type-inference helpers that MyProfilePage's render tree calls for its generic components, in the form
/// the Razor compiler writes them: each opens the component and hands on the arguments in order.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// TItem is inferred from Items and ValueSelector, and TValue from ValueSelector, Value,
    /// ValueChanged and ValueExpression. SelectedTemplate receives a tuple of the Select itself and
    /// an ObjectAccessor&lt;TValue&gt; named context.
    /// </summary>
    public static void CreateSelect_0<TItem, TValue>(RenderTreeBuilder __builder, int seq,
        int __seq0, string __arg0, int __seq1, IEnumerable<TItem> __arg1, int __seq2, Func<TItem, TValue> __arg2,
        int __seq3, TValue __arg3, int __seq4, EventCallback<TValue> __arg4, int __seq5, Expression<Func<TValue>> __arg5,
        int __seq6, RenderFragment<TItem> __arg6,
        int __seq7, RenderFragment<(Select<TItem, TValue> Select, ObjectAccessor<TValue> context)> __arg7)
    {
        __builder.OpenComponent<Select<TItem, TValue>>(seq);
        __builder.AddAttribute(__seq0, "Class", __arg0);
        __builder.AddAttribute(__seq1, "Items", __arg1);
        __builder.AddAttribute(__seq2, "ValueSelector", __arg2);
        __builder.AddAttribute(__seq3, "Value", __arg3);
        __builder.AddAttribute(__seq4, "ValueChanged", __arg4);
        __builder.AddAttribute(__seq5, "ValueExpression", __arg5);
        __builder.AddAttribute(__seq6, "ItemTemplate", __arg6);
        __builder.AddAttribute(__seq7, "SelectedTemplate", __arg7);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Copies only the first six arguments, from Class through ValueExpression; the two templates
    /// are not among them.
    /// </summary>
    public static void CreateSelect_0_CaptureParameters<TItem, TValue>(
        string __arg0, out string __arg0_out, IEnumerable<TItem> __arg1, out IEnumerable<TItem> __arg1_out,
        Func<TItem, TValue> __arg2, out Func<TItem, TValue> __arg2_out, TValue __arg3, out TValue __arg3_out,
        EventCallback<TValue> __arg4, out EventCallback<TValue> __arg4_out,
        Expression<Func<TValue>> __arg5, out Expression<Func<TValue>> __arg5_out)
    {
        (__arg0_out, __arg1_out, __arg2_out, __arg3_out, __arg4_out, __arg5_out) = (__arg0, __arg1, __arg2, __arg3, __arg4, __arg5);
    }

    /// <summary>
    /// Same Select as CreateSelect_0, plus the Searchable flag, an Id and a SearchContent fragment,
    /// so the argument positions shift by two before Items.
    /// </summary>
    public static void CreateSelect_1<TItem, TValue>(RenderTreeBuilder __builder, int seq,
        int __seq0, bool __arg0, int __seq1, string __arg1, int __seq2, string __arg2, int __seq3, IEnumerable<TItem> __arg3,
        int __seq4, Func<TItem, TValue> __arg4, int __seq5, TValue __arg5, int __seq6, EventCallback<TValue> __arg6,
        int __seq7, Expression<Func<TValue>> __arg7, int __seq8, RenderFragment __arg8, int __seq9, RenderFragment<TItem> __arg9,
        int __seq10, RenderFragment<(Select<TItem, TValue> Select, ObjectAccessor<TValue> context)> __arg10)
    {
        __builder.OpenComponent<Select<TItem, TValue>>(seq);
        __builder.AddAttribute(__seq0, "Searchable", __arg0);
        __builder.AddAttribute(__seq1, "Id", __arg1);
        __builder.AddAttribute(__seq2, "Class", __arg2);
        __builder.AddAttribute(__seq3, "Items", __arg3);
        __builder.AddAttribute(__seq4, "ValueSelector", __arg4);
        __builder.AddAttribute(__seq5, "Value", __arg5);
        __builder.AddAttribute(__seq6, "ValueChanged", __arg6);
        __builder.AddAttribute(__seq7, "ValueExpression", __arg7);
        __builder.AddAttribute(__seq8, "SearchContent", __arg8);
        __builder.AddAttribute(__seq9, "ItemTemplate", __arg9);
        __builder.AddAttribute(__seq10, "SelectedTemplate", __arg10);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Copies the eight arguments from Searchable through ValueExpression. The three fragments are
    /// not among them.
    /// </summary>
    public static void CreateSelect_1_CaptureParameters<TItem, TValue>(
        bool __arg0, out bool __arg0_out, string __arg1, out string __arg1_out, string __arg2, out string __arg2_out,
        IEnumerable<TItem> __arg3, out IEnumerable<TItem> __arg3_out, Func<TItem, TValue> __arg4, out Func<TItem, TValue> __arg4_out,
        TValue __arg5, out TValue __arg5_out, EventCallback<TValue> __arg6, out EventCallback<TValue> __arg6_out,
        Expression<Func<TValue>> __arg7, out Expression<Func<TValue>> __arg7_out)
    {
        (__arg0_out, __arg1_out, __arg2_out, __arg3_out) = (__arg0, __arg1, __arg2, __arg3);
        (__arg4_out, __arg5_out, __arg6_out, __arg7_out) = (__arg4, __arg5, __arg6, __arg7);
    }

    /// <summary>
    /// TItem is inferred from Items and from SearchFunc, a function taking a string and the item
    /// list and returning a task of items. Items is added at the component's own sequence seq; the
    /// other attributes use the sequences passed with them.
    /// </summary>
    public static void CreateAutoCompleteSearch_2<TItem>(RenderTreeBuilder __builder, int seq,
        IEnumerable<TItem> __arg0, int __seq1, string __arg1, int __seq2, string __arg2,
        int __seq3, Func<string, IEnumerable<TItem>, Task<IEnumerable<TItem>>> __arg3)
    {
        __builder.OpenComponent<AutoCompleteSearch<TItem>>(seq);
        __builder.AddAttribute(seq, "Items", __arg0);
        __builder.AddAttribute(__seq1, "Class", __arg1);
        __builder.AddAttribute(__seq2, "Placeholder", __arg2);
        __builder.AddAttribute(__seq3, "SearchFunc", __arg3);
        __builder.CloseComponent();
    }

    /// <summary>
    /// These twelve methods have identical bodies and differ only in their suffix. Each forwards
    /// its four arguments unchanged to the private CreateValidationMessage.
    /// </summary>
    public static void CreateValidationMessage_3<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_4<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_5<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_6<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_7<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_8<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_9<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_10<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_11<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_12<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_13<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);
    public static void CreateValidationMessage_14<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage(__builder, seq, __seq0, __arg0);

    /// <summary>
    /// TValue comes from the field expression, so the ValidationMessage is closed over the field's
    /// own type. Its For expression identifies the field whose messages it shows.
    /// </summary>
    private static void CreateValidationMessage<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0)
    {
        __builder.OpenComponent<ValidationMessage<TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
    }
}
