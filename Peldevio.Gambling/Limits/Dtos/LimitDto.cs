namespace Peldevio.Gambling.Limits.Dtos;

/// <summary>The smallest and largest amount allowed in a currency.</summary>
public class LimitDto
{
    public string Currency { get; set; } = string.Empty;

    public decimal MinValue { get; set; }

    public decimal MaxValue { get; set; }
}
