// Stand-in for the public package Blazor.Analytics (not served here): no analytics service can be reached from this build.
using Microsoft.AspNetCore.Components;

namespace Blazor.Analytics.Components;

/// <summary>The page-view tracker; it renders nothing and sends nothing.</summary>
public class NavigationTracker : ComponentBase
{
}
