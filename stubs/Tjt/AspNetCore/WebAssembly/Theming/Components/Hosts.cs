// Stand-in for the in-house framework (Tjt): the application-level hosts of popups, drawers and layers.
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>Host of popups. The stand-in's popovers render in place (fixed to the screen), so it renders nothing.</summary>
public class PopupProvider : ComponentBase;

/// <summary>Host of drawers. The stand-in has inline drawers only, so it renders nothing.</summary>
public class DrawerContainer : ComponentBase;

/// <summary>Host of layers. The stand-in's overlays render in place, so it renders nothing.</summary>
public class LayerHost : ComponentBase;
