// Stand-in for the in-house framework (Tjt): a step of a handler pipeline.
namespace Tjt.Pipelines;

/// <summary>
/// A step that sees a value and hands it on with <paramref name="next"/>, or stops. IHttpClientProxy runs the
/// registered IPipelineHandler&lt;FlurlCall&gt;s on every failed call.
/// </summary>
public interface IPipelineHandler<T>
{
    Task<T> HandleAsync(T input, Func<T, Task<T>> next);
}
