// Stand-in for the in-house framework (Tjt): animate.css class names for entrance and exit transitions.
namespace Tjt.AspNetCore.WebAssembly.Animation;

/// <summary>Builds animate.css class lists, e.g. <c>Build(FadingEntrances.FadeIn)</c> gives <c>animate__animated animate__fadeIn</c>.</summary>
public static class AnimateBook
{
    /// <summary>One animate.css animation and its optional speed class.</summary>
    public readonly record struct Entry(string Name, string? Speed = null);

    public static string Build(Entry entry) =>
        $"animate__animated animate__{entry.Name}" + (entry.Speed is null ? "" : $" animate__{entry.Speed}");

    /// <summary>The same animation at twice the speed.</summary>
    public static Entry Faster(Entry entry) => entry with { Speed = "faster" };

    public static class FadingEntrances
    {
        public static Entry FadeIn => new("fadeIn");
        public static Entry FadeInLeft => new("fadeInLeft");
        public static Entry FadeInRight => new("fadeInRight");
        public static Entry FadeInDown => new("fadeInDown");
    }

    public static class FadingExits
    {
        public static Entry FadeOut => new("fadeOut");
        public static Entry FadeOutLeft => new("fadeOutLeft");
        public static Entry FadeOutRight => new("fadeOutRight");
    }
}
