// Stand-in for the in-house framework (Tjt): what a CarouselItem asks of its Carousel.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>The carousel an item registers with, whatever its item type.</summary>
internal interface ICarousel
{
    void Add(object item);

    void Remove(object item);

    bool IsShown(object item);

    bool IsExiting(object item);
}
