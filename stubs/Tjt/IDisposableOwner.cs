// Stand-in for the in-house framework (Tjt): an object that disposes what is registered with it.
namespace Tjt;

/// <summary>Owner for <c>DisposeWith(this)</c>: disposes the registered items when it is disposed.</summary>
public interface IDisposableOwner
{
    void AddDisposable(IDisposable disposable);
}
