/*
 * Renders the account profile page as a tree of elements and components, in three parts wrapped in
 * one loading indicator. The first part is a self-exclusion period picker with its own Save
 * button, and that button runs ExclusionCommand. The second is a form with a two-factor switch
 * and, when the phone number is unconfirmed, phone code and number inputs; its button runs
 * CheckPhoneCommand. The third is a form of disabled inputs that only show the stored profile. All
 * inputs read and write the same ProfileInput object from the base class chain, so a change in one
 * part shows up in the next render of the others.
 */
using System;
using System.Extensions;
using System.Extensions.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;
using Peldevio.Gambling.Public.Themes.Basic.Services;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;
using ReactiveProperty.Blazor;
using Tjt;
using Tjt.AspNetCore.Components.Web;
using Tjt.AspNetCore.WebAssembly;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile;

/// <summary>
/// Maps the page to /profile/account. ProfileInput, IsLoading, CurrentMenu, the two commands and
/// _phoneValidatorRef are not declared in this class, so they come from BaseAccountPage or its
/// ancestors.
/// </summary>
[Route("/profile/account")]
public class MyProfilePage : BaseAccountPage
{
    /// <summary>
    /// Runs on every render and emits the whole page through __builder. The integer first argument
    /// of each builder call is a fixed sequence number that the renderer uses to match nodes
    /// between renders, so a node must keep its number when the markup around it changes. Each Open
    /// call must be matched by a Close call in nesting order, or the tree is unbalanced.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Outer container for the page. It is closed as the very last step, after the loading
        // indicator component inside it.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container p-4 xl:px-6 xl:mt-24 min-h-half relative");
        // PageAlert is given no parameters here, so whatever it shows depends on its own state.
        __builder.OpenComponent<PageAlert>(2);
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n\r\n    ");
        // Everything after the alert sits in this component's ChildContent. Its display follows
        // the Initializing flag, which is read from IsLoading.Value on each render.
        __builder.OpenComponent<LoadingIndicator>(4);
        __builder.AddAttribute(5, "FadeIn", true);
        // IsLoading is read through .Value, so the flag is a snapshot taken at render time; a
        // later change only shows up when the page renders again.
        __builder.AddAttribute(6, "Initializing", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoading.Value));
        // ChildContent uses a nested builder, __builder2. Sequence numbers keep rising across the
        // nesting levels, so they stay unique within the page.
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "div");
            __builder2.AddAttribute(9, "class", "flex justify-center items-center");
            __builder2.OpenComponent<CircleIcon>(10);
            // With the null-conditional operator, a null CurrentMenu passes null as the icon, and
            // the ! only silences the nullable warning. A non-null CurrentMenu whose Icon is not
            // in the form AsT0 expects is not guarded here.
            __builder2.AddAttribute(11, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(CurrentMenu?.Icon.AsT0!));
            __builder2.AddAttribute(12, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Gambling.Icons.GamingIconSize>(Gambling.Icons.GamingIconSize.W10xH10));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(13, "\r\n\r\n            ");
            __builder2.OpenElement(14, "h4");
            __builder2.AddAttribute(15, "class", "text-center my-6");
            // Heading text for the current menu entry, or empty content when CurrentMenu is null.
            __builder2.AddContent(16, CurrentMenu?.DisplayName);
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(17, "\r\n\r\n        ");
            __builder2.OpenElement(18, "div");
            __builder2.AddAttribute(19, "class", "flex flex-col lg:flex-row gap-8 mt-8");
            // Self-exclusion block. It is not inside either EditForm, so its select gets no
            // cascaded edit context from them and its value is saved only through the Save button
            // beside it.
            __builder2.OpenElement(20, "fieldset");
            __builder2.OpenElement(21, "label");
            __builder2.AddAttribute(22, "class", "form-label dark-text");
            __builder2.AddContent(23, L["SelfExclusion"]);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(24, "\r\n                ");
            // Collects the select's parameters into out variables before the component is opened,
            // so the generic types (int value, int item) can be inferred. The options are 3, 6, 12
            // and 60, and the identity Func makes each option's value the number itself. Value,
            // the change callback and the value expression together form a two-way binding on
            // ProfileInput.ExclusionPeriod.
            __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateSelect_0_CaptureParameters<int, int>(
                "w-full lg:w-64", out var __typeInferenceArg_0_0,
                new int[] { 3, 6, 12, 60 }, out var __typeInferenceArg_0_1,
                new Func<int, int>(x => x), out var __typeInferenceArg_0_2,
                ProfileInput.ExclusionPeriod, out var __typeInferenceArg_0_3,
                EventCallback.Factory.Create<int>(this, __value => ProfileInput.ExclusionPeriod = __value), out var __typeInferenceArg_0_4,
                () => ProfileInput.ExclusionPeriod, out var __typeInferenceArg_0_5);
            // Opens the select with the captured parameters and two templates. The first template
            // gets a plain int and turns a period count into text. The second gets the Select
            // together with an accessor to the bound value, and renders that value.
            __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateSelect_0<int, int>(__builder2, 25, 26, __typeInferenceArg_0_0, 27, __typeInferenceArg_0_1, 28, __typeInferenceArg_0_2, 29, __typeInferenceArg_0_3, 30, __typeInferenceArg_0_4, 31, __typeInferenceArg_0_5, 32, (RenderFragment<int>)(context =>
            {
                return __builder3 =>
                       {
                           // Values of zero or less go to the plain "No exclusion" span. None of
                           // the listed options is zero or less.
                           if (context > 0)
                           {
                               // Counts of 12 or more are shown in years rather than months. Of
                               // the listed options, 12 and 60 take this branch, and 3 and 6 take
                               // the month branch.
                               if (context >= 12)
                               {
                                   __builder3.OpenElement(33, "span");
                                   // Integer division. 12 shows as 1 and 60 as 5, followed by the
                                   // Year and Period texts. A count such as 18 would show as 1,
                                   // because the remainder is dropped.
                                   __builder3.AddContent(34, context / 12);
                                   __builder3.AddContent(35, " ");
                                   __builder3.AddContent(36, L["Year"]);
                                   __builder3.AddContent(37, " ");
                                   __builder3.AddContent(38, L["Period"]);
                                   __builder3.CloseElement();
                               }
                               else
                               {
                                   __builder3.OpenElement(39, "span");
                                   // Shows the raw count, so 3 becomes "3" followed by the Month
                                   // and Period texts.
                                   __builder3.AddContent(40, context);
                                   __builder3.AddContent(41, " ");
                                   __builder3.AddContent(42, L["Month"]);
                                   __builder3.AddContent(43, " ");
                                   __builder3.AddContent(44, L["Period"]);
                                   __builder3.CloseElement();
                               }
                           }
                           else
                               __builder3.AddMarkupContent(45, "<span>No exclusion</span>");
                       };
            }), 46, (RenderFragment<(Select<int, int> Select, ObjectAccessor<int> context)>)(context => __builder3 =>
            {
                // Same year/month split as the other template, but read from
                // context.context.Value. There is no branch for zero or less here, so a bound
                // value of 0 goes through the month branch and shows 0 with the month texts.
                if (context.context.Value >= 12)
                {
                    __builder3.OpenElement(47, "span");
                    // 60 / 12 gives 5 and 12 / 12 gives 1, the same integer division as above.
                    __builder3.AddContent(48, context.context.Value / 12);
                    __builder3.AddContent(49, " ");
                    __builder3.AddContent(50, L["Year"]);
                    __builder3.AddContent(51, " ");
                    __builder3.AddContent(52, L["Period"]);
                    __builder3.CloseElement();
                }
                else
                {
                    __builder3.OpenElement(53, "span");
                    __builder3.AddContent(54, context.context.Value);
                    __builder3.AddContent(55, " ");
                    __builder3.AddContent(56, L["Month"]);
                    __builder3.AddContent(57, " ");
                    __builder3.AddContent(58, L["Period"]);
                    __builder3.CloseElement();
                }
            }));
            __builder2.CloseElement();
            __builder2.AddMarkupContent(59, "\r\n\r\n            ");
            // Saves the exclusion period. It is separate from both forms, so clicking it does not
            // trigger form submission or validation.
            __builder2.OpenComponent<Button>(60);
            // IsBusy follows ExclusionCommand.IsDisabled() as read at render time, so the button
            // reflects the command's state only as of the last render.
            __builder2.AddAttribute(61, "IsBusy", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ExclusionCommand.IsDisabled()));
            // The click is wrapped in an EventCallback created with this page as the receiver, so
            // the page re-renders once the returned task completes.
            __builder2.AddAttribute(62, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, () => ExclusionCommand.ExecuteAsync())));
            __builder2.AddAttribute(63, "Class", "btn btn-primary grid justify-center w-full lg:w-48 lg:mt-7");
            __builder2.AddAttribute(64, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(65, L["Save"]);
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(66, "\r\n\r\n        <hr>\r\n\r\n        ");
            __builder2.OpenElement(67, "section");
            // The first form binds ProfileInput as its model, so the validator and validation
            // messages inside it work against the same object the other sections show.
            __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(68);
            __builder2.AddAttribute(69, "class", "flex flex-col lg:flex-wrap lg:flex-row gap-x-6 gap-y-6");
            __builder2.AddAttribute(70, "Model", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(ProfileInput));
            __builder2.AddAttribute(71, "ChildContent", (RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)(form => __builder3 =>
            {
                // Validator for the two-factor and phone fields. Its component reference is stored
                // in _phoneValidatorRef once the component is created, so code outside the render
                // tree can reach this validator; before the first render the field has not been
                // assigned.
                __builder3.OpenComponent<FluentValidationValidator>(72);
                __builder3.AddComponentReferenceCapture(73, (__value) =>
                {
                    // Only this validator is captured. The one in the details form below is not
                    // stored.
                    this._phoneValidatorRef = (global::Tjt.AspNetCore.WebAssembly.Theming.Components.FluentValidationValidator)__value;
                });
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(74, "\r\n\r\n                ");
                __builder3.OpenElement(75, "label");
                __builder3.AddAttribute(76, "class", "inline-flex items-center cursor-pointer");
                // Visually hidden checkbox (sr-only). The peer class lets the sibling div below
                // draw the switch from the checkbox's checked state.
                __builder3.OpenElement(77, "input");
                __builder3.AddAttribute(78, "type", "checkbox");
                __builder3.AddAttribute(79, "class", "sr-only peer");
                // Two-way binding: checked is formatted from TwoFactorEnabled, and onchange writes
                // the parsed value back.
                __builder3.AddAttribute(80, "checked", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(ProfileInput.TwoFactorEnabled));
                __builder3.AddAttribute(81, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => ProfileInput.TwoFactorEnabled = __value, ProfileInput.TwoFactorEnabled));
                // Tells the renderer that this onchange handler updates the checked property, so
                // the DOM value stays in step with ProfileInput.TwoFactorEnabled after the binding
                // fires.
                __builder3.SetUpdatesAttributeName("checked");
                __builder3.CloseElement();
                // Static switch track. Its look depends only on the checkbox's checked and focus
                // state through CSS; it holds no state of its own.
                __builder3.AddMarkupContent(82, "\r\n                    <div class=\"relative w-11 h-6 bg-white/10 peer-focus:outline-none peer-focus:ring-4 peer-focus:ring-primary rounded-full peer peer-checked:after:translate-x-full peer-checked:after:border-white after:content-[\'\'] after:absolute after:top-[2px] after:start-[2px] after:bg-white after:border-gray-300 after:border after:rounded-full after:h-5 after:w-5 after:transition-all peer-checked:bg-primary\"></div>\r\n                    ");
                __builder3.OpenElement(83, "span");
                __builder3.AddAttribute(84, "class", "ms-3");
                __builder3.AddContent(85, L["TwoFactorEnabled"]);
                __builder3.CloseElement();
                __builder3.CloseElement();
                // Phone inputs appear only while two-factor is switched on and the phone is not
                // yet confirmed. Turning the switch on re-renders the form and reveals them; once
                // PhoneNumberConfirmed is true they stay hidden whatever the switch says.
                if (ProfileInput.TwoFactorEnabled && !ProfileInput.PhoneNumberConfirmed)
                {
                    // Zero-height, full-basis div that forces a line break in the flex-wrap
                    // layout, so the phone block starts on its own row.
                    __builder3.AddMarkupContent(86, "<div class=\"basis-full h-0\"></div>\r\n                    ");
                    __builder3.OpenElement(87, "label");
                    __builder3.AddAttribute(88, "class", "form-label shrink-0 mt-4");
                    __builder3.AddContent(89, L["PhoneNumber"]);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(90, "\r\n                    ");
                    __builder3.OpenElement(91, "div");
                    __builder3.AddAttribute(92, "class", "flex flex-col lg:flex-row lg:items-center gap-4");
                    __builder3.OpenElement(93, "div");
                    __builder3.AddAttribute(94, "class", "relative");
                    {
                        // Parameters for the dial-code select, with string values and string
                        // items. The identity Func makes each code its own value, and PhoneCode is
                        // bound two-way just like the exclusion period.
                        __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateSelect_1_CaptureParameters<string, string>(
                            true, out var __typeInferenceArg_1_0,
                            "PhoneCode", out var __typeInferenceArg_1_1,
                            "!w-[140px] shrink-0", out var __typeInferenceArg_1_2,
                            ProfileInput.Countries.Where(w => !w.DialCode.IIsNullOrWhiteSpace()).Select(s => s.DialCode).Distinct().OrderBy(o => o), out var __typeInferenceArg_1_3,
                            new Func<string, string>(item => item), out var __typeInferenceArg_1_4,
                            ProfileInput.PhoneCode, out var __typeInferenceArg_1_5,
                            EventCallback.Factory.Create<string>(this, __value => ProfileInput.PhoneCode = __value), out var __typeInferenceArg_1_6,
                            () => ProfileInput.PhoneCode, out var __typeInferenceArg_1_7);
                        // Besides the two templates, the select gets a plain RenderFragment that
                        // places a search box in it. That box gets the same item query as the
                        // select.
                        __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateSelect_1<string, string>(__builder3, 95, 96, __typeInferenceArg_1_0, 97, __typeInferenceArg_1_1, 98, __typeInferenceArg_1_2, 99, __typeInferenceArg_1_3, 100, __typeInferenceArg_1_4, 101, __typeInferenceArg_1_5, 102, __typeInferenceArg_1_6, 103, __typeInferenceArg_1_7, 104, (RenderFragment)((__builder4) =>
                        {
                            // The search callback filters the items with a case-insensitive
                            // Contains test, controlled by whether the typed text passes
                            // IIsNullOrEmpty. It returns an already completed Task, so the
                            // filtering itself runs synchronously. For example, typing "4" keeps
                            // "44" and "49".
                            __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateAutoCompleteSearch_2<string>(__builder4, 105, __typeInferenceArg_1_3, 106, "w-full form-input", 107, "Search", 108, (x, items) => Task.FromResult(items.WhereIIf(!x.IIsNullOrEmpty(), w => w.Contains(x, StringComparison.OrdinalIgnoreCase))));
                        }), 109, (RenderFragment<string>)(item => __builder4 =>
                        {
                            // Every code is shown with a leading "+", because the stored codes are
                            // plain digit strings. "44" appears as "+44".
                            __builder4.OpenElement(110, "span");
                            __builder4.AddContent(111, "+");
                            __builder4.AddContent(112, item);
                            __builder4.CloseElement();
                        }), 113, (RenderFragment<(Select<string, string> Select, ObjectAccessor<string> context)>)(e => __builder4 =>
                        {
                            // Selected-value display, with the same "+" prefix taken from the
                            // bound value.
                            __builder4.OpenElement(114, "span");
                            __builder4.AddContent(115, "+");
                            __builder4.AddContent(116, e.context.Value);
                            __builder4.CloseElement();
                        }));
                    }
                    __builder3.AddMarkupContent(117, "\r\n\r\n                            ");
                    // Validation message tied to PhoneCode through the lambda expression. It shows
                    // the messages the validator above records for that field in this form's edit
                    // context.
                    __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_3(__builder3, 118, 119, () => ProfileInput.PhoneCode);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(120, "\r\n\r\n                        ");
                    __builder3.OpenElement(121, "div");
                    __builder3.AddAttribute(122, "class", "relative");
                    // The number field uses type="tel", which changes only the browser keyboard
                    // and input hints. The value is still an unchecked string until the validator
                    // runs.
                    __builder3.OpenComponent<InputText>(123);
                    __builder3.AddAttribute(124, "class", "form-input w-full");
                    __builder3.AddAttribute(125, "type", "tel");
                    __builder3.AddAttribute(126, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.PhoneNumber));
                    // Writes the typed text straight into ProfileInput.PhoneNumber. The field
                    // identifier taken from the ValueExpression below must point to the same
                    // property, or validation messages attach to the wrong field.
                    __builder3.AddAttribute(127, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ProfileInput.PhoneNumber = __value, ProfileInput.PhoneNumber))));
                    __builder3.AddAttribute(128, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => ProfileInput.PhoneNumber));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(129, "\r\n                            ");
                    __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_4(__builder3, 130, 131, () => ProfileInput.PhoneNumber);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                // This button is rendered whether or not the phone inputs are shown, and it always
                // runs CheckPhoneCommand. What the command does with the phone fields is not
                // decided here.
                __builder3.OpenComponent<Button>(132);
                __builder3.AddAttribute(133, "IsBusy", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(CheckPhoneCommand.IsDisabled()));
                __builder3.AddAttribute(134, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, () => CheckPhoneCommand.ExecuteAsync())));
                __builder3.AddAttribute(135, "Class", "btn btn-primary grid justify-center w-full lg:w-48");
                __builder3.AddAttribute(136, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    // Label depends on PhoneNumberConfirmed: SendCode while unconfirmed, Save once
                    // confirmed.
                    if (!ProfileInput.PhoneNumberConfirmed)
                        __builder4.AddContent(137, L["SendCode"]);
                    else __builder4.AddContent(138, L["Save"]);
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(139, "\r\n\r\n        <hr>\r\n\r\n        ");
            // Second form, again with ProfileInput as its model. It has its own edit context, so
            // validation state here is separate from the phone form above.
            __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(140);
            __builder2.AddAttribute(141, "class", "flex flex-col mx-auto justify-center gap-y-4 gap-x-6 p-6");
            __builder2.AddAttribute(142, "Model", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(ProfileInput));
            __builder2.AddAttribute(143, "ChildContent", (RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)(form => __builder3 =>
            {
                // This validator is not captured into a field, unlike the one in the phone form.
                __builder3.OpenComponent<FluentValidationValidator>(144);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(145, "\r\n            ");
                __builder3.OpenElement(146, "div");
                __builder3.AddAttribute(147, "class", "grid grid-cols-1 lg:grid-cols-3 gap-4 mt-6");
                __builder3.OpenElement(148, "fieldset");
                __builder3.OpenElement(149, "label");
                __builder3.AddAttribute(150, "class", "form-label dark-text");
                __builder3.AddContent(151, L["EmailAddress"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(152, "\r\n                    ");
                // Every input in this form carries the disabled attribute and has only a one-way
                // value, so it shows the stored data but never writes back to ProfileInput.
                __builder3.OpenElement(153, "input");
                __builder3.AddAttribute(154, "disabled");
                __builder3.AddAttribute(155, "class", "form-input");
                __builder3.AddAttribute(156, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.Email));
                __builder3.AddAttribute(157, "type", "email");
                __builder3.CloseElement();
                __builder3.AddMarkupContent(158, "\r\n\r\n                    ");
                // Validation messages are still rendered for each read-only field, keyed by the
                // property expression.
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_5(__builder3, 159, 160, () => ProfileInput.Email);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(161, "\r\n\r\n                ");
                __builder3.OpenElement(162, "fieldset");
                __builder3.OpenElement(163, "label");
                __builder3.AddAttribute(164, "class", "form-label dark-text");
                __builder3.AddContent(165, L["FirstName"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(166, "\r\n                    ");
                __builder3.OpenElement(167, "input");
                __builder3.AddAttribute(168, "disabled");
                __builder3.AddAttribute(169, "class", "form-input");
                __builder3.AddAttribute(170, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.FirstName));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(171, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_6(__builder3, 172, 173, () => ProfileInput.FirstName);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(174, "\r\n\r\n                ");
                __builder3.OpenElement(175, "fieldset");
                __builder3.OpenElement(176, "label");
                __builder3.AddAttribute(177, "class", "form-label dark-text");
                __builder3.AddContent(178, L["LastName"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(179, "\r\n                    ");
                __builder3.OpenElement(180, "input");
                __builder3.AddAttribute(181, "disabled");
                __builder3.AddAttribute(182, "class", "form-input");
                __builder3.AddAttribute(183, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.LastName));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(184, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_7(__builder3, 185, 186, () => ProfileInput.LastName);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(187, "\r\n\r\n                ");
                __builder3.OpenElement(188, "fieldset");
                __builder3.OpenElement(189, "label");
                __builder3.AddAttribute(190, "class", "form-label dark-text");
                __builder3.AddContent(191, L["Gender"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(192, "\r\n                    ");
                __builder3.OpenElement(193, "input");
                __builder3.AddAttribute(194, "disabled");
                __builder3.AddAttribute(195, "class", "form-input");
                __builder3.AddAttribute(196, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.Gender));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(197, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_8(__builder3, 198, 199, () => ProfileInput.Gender);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(200, "\r\n\r\n\r\n                ");
                __builder3.OpenElement(201, "fieldset");
                __builder3.OpenElement(202, "label");
                __builder3.AddAttribute(203, "class", "form-label dark-text");
                __builder3.AddContent(204, L["DateOfBirth"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(205, "\r\n                    ");
                __builder3.OpenElement(206, "input");
                __builder3.AddAttribute(207, "disabled");
                __builder3.AddAttribute(208, "class", "form-input");
                // ToShortDateString formats with the current culture. When ToDate() returns null,
                // the null-conditional makes the whole value null, and the ! only silences the
                // compiler warning.
                __builder3.AddAttribute(209, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.BirthDay.ToDate()?.ToShortDateString()!));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(210, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_9(__builder3, 211, 212, () => ProfileInput.BirthDay);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(213, "\r\n\r\n                ");
                __builder3.OpenElement(214, "fieldset");
                __builder3.OpenElement(215, "label");
                __builder3.AddAttribute(216, "class", "form-label dark-text");
                __builder3.AddContent(217, L["Country"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(218, "\r\n                    ");
                __builder3.OpenElement(219, "input");
                __builder3.AddAttribute(220, "disabled");
                __builder3.AddAttribute(221, "class", "form-input");
                // Country is shown as stored, a single string, separate from the Countries list
                // the dial-code select uses.
                __builder3.AddAttribute(222, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.Country));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(223, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_10(__builder3, 224, 225, () => ProfileInput.Country);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(226, "\r\n\r\n                ");
                __builder3.OpenElement(227, "fieldset");
                __builder3.OpenElement(228, "label");
                __builder3.AddAttribute(229, "class", "form-label dark-text");
                __builder3.AddContent(230, L["City"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(231, "\r\n                    ");
                __builder3.OpenElement(232, "input");
                __builder3.AddAttribute(233, "disabled");
                __builder3.AddAttribute(234, "class", "form-input");
                __builder3.AddAttribute(235, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.CityName));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(236, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_11(__builder3, 237, 238, () => ProfileInput.CityName);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(239, "\r\n\r\n                ");
                __builder3.OpenElement(240, "fieldset");
                __builder3.OpenElement(241, "label");
                __builder3.AddAttribute(242, "class", "form-label dark-text");
                __builder3.AddContent(243, L["Address"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(244, "\r\n                    ");
                __builder3.OpenElement(245, "input");
                __builder3.AddAttribute(246, "disabled");
                __builder3.AddAttribute(247, "class", "form-input");
                __builder3.AddAttribute(248, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.Address));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(249, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_12(__builder3, 250, 251, () => ProfileInput.Address);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(252, "\r\n\r\n                ");
                __builder3.OpenElement(253, "fieldset");
                __builder3.OpenElement(254, "label");
                __builder3.AddAttribute(255, "class", "form-label dark-text");
                __builder3.AddContent(256, L["ZipCode"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(257, "\r\n                    ");
                __builder3.OpenElement(258, "input");
                __builder3.AddAttribute(259, "disabled");
                __builder3.AddAttribute(260, "class", "form-input");
                __builder3.AddAttribute(261, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileInput.ZipCode));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(262, "\r\n\r\n                    ");
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_13(__builder3, 263, 264, () => ProfileInput.ZipCode);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(265, "\r\n\r\n\r\n                ");
                __builder3.OpenElement(266, "fieldset");
                __builder3.OpenElement(267, "label");
                __builder3.AddAttribute(268, "class", "form-label dark-text");
                __builder3.AddContent(269, L["PhoneNumber"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(270, "\r\n                    ");
                __builder3.OpenElement(271, "input");
                __builder3.AddAttribute(272, "disabled");
                __builder3.AddAttribute(273, "class", "form-input");
                // Built by plain concatenation: PhoneCode "44" and PhoneNumber "7700" give "+44
                // 7700". Null parts concatenate as empty strings, so an empty profile still shows
                // "+ ".
                __builder3.AddAttribute(274, "value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("+" + ProfileInput.PhoneCode + " " + ProfileInput.PhoneNumber));
                __builder3.AddAttribute(275, "type", "tel");
                __builder3.CloseElement();
                __builder3.AddMarkupContent(276, "\r\n\r\n                    ");
                // This message is keyed to PhoneNumber, but in this form's edit context, so it is
                // independent of the phone form's message for the same property.
                __Blazor.Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile.MyProfilePage.TypeInference.CreateValidationMessage_14(__builder3, 277, 278, () => ProfileInput.PhoneNumber);
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(279, "\r\n\r\n            ");
                __builder3.OpenElement(280, "button");
                __builder3.AddAttribute(281, "disabled");
                __builder3.AddAttribute(282, "class", "btn btn-primary lg:w-48 mt-6");
                __builder3.AddAttribute(283, "type", "submit");
                __builder3.AddContent(284, L["Save"]);
                __builder3.CloseElement();
            }));
            // Closes the details form. The two closings that follow end the loading indicator's
            // child content and then the outer container, in that order.
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
