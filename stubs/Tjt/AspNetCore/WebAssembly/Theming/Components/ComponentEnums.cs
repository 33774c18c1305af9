// Stand-in for the in-house framework (Tjt): the enums the theming components take.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>The side of the screen a drawer opens from.</summary>
public enum Anchor
{
    Left,
    Right,
}

/// <summary>How a drawer sits: a temporary drawer opens over the page.</summary>
public enum DrawerVariant
{
    Temporary,
}

/// <summary>CSS object-fit of an image.</summary>
public enum ObjectFit
{
    Cover,
    Contain,
}

/// <summary>CSS object-position of an image.</summary>
public enum ObjectPosition
{
    Center,
}

/// <summary>How carousel items change; Custom plays the item's CustomTransitionEnter/Exit classes.</summary>
public enum CarouselTransition
{
    Custom,
}
