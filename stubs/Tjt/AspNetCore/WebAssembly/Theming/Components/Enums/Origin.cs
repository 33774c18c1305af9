// Stand-in for the in-house framework (Tjt): the corner a popover is anchored by.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components.Enums;

/// <summary>A corner of the anchor (or of the popover) that positions a popover.</summary>
public enum Origin
{
    TopLeft,
}
