namespace Peldevio.Payment.Gateway;

/// <summary>Checks of national identity numbers by their check digits.</summary>
internal static class IdentityNumbers
{
    /// <summary>A Turkish identity number (T.C. kimlik no): 11 digits, the first not 0, the last two check digits.</summary>
    public static bool IsTurkishIdentityNumber(string? value)
    {
        if (value is not { Length: 11 } || value[0] == '0' || !value.All(char.IsAsciiDigit))
            return false;

        var d = value.Select(c => c - '0').ToArray();
        var odd = d[0] + d[2] + d[4] + d[6] + d[8];
        var even = d[1] + d[3] + d[5] + d[7];
        return d[9] == ((odd * 7 - even) % 10 + 10) % 10 && d[10] == d.Take(10).Sum() % 10;
    }

    /// <summary>A Brazilian CPF: 11 digits (dots and dash allowed), not all equal, the last two check digits.</summary>
    public static bool IsCpf(string? value)
    {
        var d = (value ?? string.Empty).Where(c => c is not ('.' or '-')).Select(c => c - '0').ToArray();
        if (d.Length != 11 || d.Any(x => x is < 0 or > 9) || d.All(x => x == d[0]))
            return false;

        return d[9] == CpfDigit(d, 9) && d[10] == CpfDigit(d, 10);

        static int CpfDigit(int[] d, int count) => d.Take(count).Select((x, i) => x * (count + 1 - i)).Sum() * 10 % 11 % 10;
    }
}
