// Stand-in for the in-house framework (Tjt): SVG path data of the Bootstrap Icons (MIT) that the code names; view box 0 0 16 16.
namespace Tjt.AspNetCore.WebAssembly.Theming.Icons;

/// <summary>Bootstrap Icons as SVG path data, for <c>Icon.Path</c> with <c>ViewBox="0 0 16 16"</c>.</summary>
public static class FontBootstrap
{
    public const string ArrowDownCircle =
        "M1 8a7 7 0 1 0 14 0A7 7 0 0 0 1 8m15 0A8 8 0 1 1 0 8a8 8 0 0 1 16 0M8.5 4.5a.5.5 0 0 0-1 0v5.793L5.354 8.146a.5.5 0 1 0-.708.708l3 3a.5.5 0 0 0 .708 0l3-3a.5.5 0 0 0-.708-.708L8.5 10.293z";
}
