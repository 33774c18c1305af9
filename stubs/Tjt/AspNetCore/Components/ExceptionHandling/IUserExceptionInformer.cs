// Stand-in for the in-house framework (Tjt): tells the player about an error.
using Tjt.AspNetCore.Components.Notifications;
using Tjt.ExceptionHandling;

namespace Tjt.AspNetCore.Components.ExceptionHandling;

/// <summary>Shows an error to the player.</summary>
public interface IUserExceptionInformer
{
    Task InformAsync(Exception exception);
}

/// <summary>Shows the error's text (see ExceptionToErrorInfoConverter) as an error notification.</summary>
public class UserExceptionInformer : IUserExceptionInformer
{
    private readonly INotificationService _notificationService;

    public UserExceptionInformer(INotificationService notificationService) => _notificationService = notificationService;

    public Task InformAsync(Exception exception) => _notificationService.Error(new ExceptionToErrorInfoConverter().GetText(exception));
}
