// Stand-in for the in-house framework (Tjt): the entity actions of a page.
namespace Tjt.AspNetCore.Components.Web.Extensibility.EntityActions;

/// <summary>The actions a page offers on its entities; pages only create it (no action is registered in this code).</summary>
public class EntityActionDictionary
{
}
