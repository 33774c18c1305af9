namespace Peldevio.Gambling.Dtos;

/// <summary>The result of an operation that the server carried out.</summary>
public class OperationResult<T>
{
    public T Result { get; set; } = default!;
}
