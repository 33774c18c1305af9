/*
 * Base for about-style content pages. It clears any pending alerts before the base initialization
 * runs. It also wires a command that calls a browser script named download to fetch the current
 * page's terms PDF.
 */
using Flurl;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages;

public abstract class BaseAboutPage : ContentPage<AboutPageDto>
{
	protected AsyncReactiveCommand DownloadCommand;
	protected BaseAboutPage()
	{
		DownloadCommand = new AsyncReactiveCommand()
			.WithSubscribe(DownloadPdf)
			.DisposeWith(this);
	}

	protected override async Task OnInitAsync()
	{
		AlertManager.Alerts.Clear();
		await base.OnInitAsync();
	}

	private async Task DownloadPdf()
	{
		try
		{
			var downloadUrl = new Url("api/application-configuration/download-terms").SetQueryParam("link", Page.Id);
			// A false result from the script call is reported as a missing file, and any exception
			// is passed to the shared error handler.
			if (!await JSRunner.JsInvokeAsync<bool>("download", downloadUrl.ToString(), "terms.pdf", new { }))
				await NotificationService.Warn("File not found");
		}
		catch (Exception ex)
		{
			await HandleErrorAsync(ex);
		}

	}
}
