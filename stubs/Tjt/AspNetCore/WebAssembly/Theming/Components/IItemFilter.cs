// Stand-in for the in-house framework (Tjt): how an AutoCompleteSearch narrows the list of its Select.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>A list that a search narrows down (implemented by <see cref="Select{TItem,TValue}"/>, fed by <see cref="AutoCompleteSearch{TItem}"/>).</summary>
internal interface IItemFilter<TItem>
{
    void Filter(IEnumerable<TItem>? items);
}
