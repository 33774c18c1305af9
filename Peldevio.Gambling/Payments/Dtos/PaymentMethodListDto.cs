using Peldevio.Payment.Gateway;

namespace Peldevio.Gambling.Payments.Dtos;

/// <summary>The payment methods offered for deposits or for withdrawals.</summary>
public class PaymentMethodListDto
{
    public List<PaymentGatewayMethod> Payments { get; set; } = [];
}
