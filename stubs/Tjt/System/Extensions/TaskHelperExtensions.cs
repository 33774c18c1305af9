// Stand-in for the in-house framework (Tjt): the maker's task and reflection helpers (namespace System.Extensions).
using System.Reflection;

namespace System.Extensions;

/// <summary>Task helpers.</summary>
public static class TaskHelperExtensions
{
    /// <summary>Lets a task run on without awaiting it; its exception is observed so it is not raised later.</summary>
    public static void AndForget(this Task task) => task.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);

    /// <summary>
    /// Calls the parameterless generic method <paramref name="methodName"/> of <paramref name="target"/> with the type
    /// argument <paramref name="genericArgument"/>, awaits the task it returns and gives its result as <typeparamref name="T"/>.
    /// </summary>
    public static async Task<T> CallGenericMethodAsync<T>(this object target, Type genericArgument, string methodName)
    {
        var method = target.GetType()
            .GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == methodName && m.IsGenericMethodDefinition && m.GetParameters().All(p => p.IsOptional))
            .MakeGenericMethod(genericArgument);

        var task = (Task)method.Invoke(target, method.GetParameters().Select(_ => Type.Missing).ToArray())!;
        await task;

        return (T)task.GetType().GetProperty(nameof(Task<object>.Result))!.GetValue(task)!;
    }
}
