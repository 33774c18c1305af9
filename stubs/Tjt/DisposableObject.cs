// Stand-in for the in-house framework (Tjt): a base class that owns disposables.
using System.Reactive.Disposables;

namespace Tjt;

/// <summary>Base class whose registered disposables are disposed with it.</summary>
public abstract class DisposableObject : IDisposableOwner, IDisposable
{
    private readonly CompositeDisposable _disposables = new();

    public void AddDisposable(IDisposable disposable) => _disposables.Add(disposable);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            _disposables.Dispose();
        }
    }
}
