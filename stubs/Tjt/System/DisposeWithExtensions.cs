// Stand-in for the in-house framework (Tjt): ties a disposable to the lifetime of its owner.
using System.Reactive.Disposables;
using Tjt;

namespace System;

/// <summary>Registers a disposable with an owner that disposes it when the owner goes away.</summary>
public static class DisposeWithExtensions
{
    public static T DisposeWith<T>(this T item, IDisposableOwner owner) where T : IDisposable
    {
        owner.AddDisposable(item);
        return item;
    }

    public static T DisposeWith<T>(this T item, CompositeDisposable owner) where T : IDisposable
    {
        owner.Add(item);
        return item;
    }
}
