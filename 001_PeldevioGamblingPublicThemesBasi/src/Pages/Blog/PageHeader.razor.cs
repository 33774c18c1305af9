/*
 * Renders a page header whose breadcrumb trail comes from the shared PageLayout when that holds
 * any items, and otherwise is built from the current Page parameter. Whenever parameters are set,
 * toolbar items are fetched from the toolbar manager. Depending on the RenderToolbar option, they
 * become local render fragments or are copied into PageLayout.ToolbarItems instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Options;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Blog
{
	public partial class PageHeader : BaseView
	{
		[Inject] private PageLayout PageLayout { get; set; }


		[Parameter] public RoutedContentBaseDto Page { get; set; }
		[Parameter] public RenderFragment ChildContent { get; set; }
		[Parameter] public PageToolbar Toolbar { get; set; }

		private List<RenderFragment> ToolbarItemRenders { get; set; }
		[Inject] public IPageToolbarManager PageToolbarManager { get; set; }

		[Parameter] public bool BreadcrumbShowHome { get; set; } = true;
		[Parameter] public bool BreadcrumbShowCurrent { get; set; } = true;

		private List<BreadcrumbItem> BreadcrumbItems { get; set; } = new();
		[Inject] private IOptions<PageHeaderOptions> Options { get; set; }


		public PageHeader()
		{
			ToolbarItemRenders = new List<RenderFragment>();
		}

		protected override void OnInitialized()
		{
			// Seeds the trail from the layout before the Page observer runs, so the header has
			// breadcrumbs even while Page is still null.
			BreadcrumbItems = PageLayout.BreadcrumbItems.ToList();

			ObserveParameter(() => Page)
				.Where(x => x != null)
				.Subscribe(x =>
				{
					// Each non-null Page rebuilds the trail, and layout breadcrumbs take priority
					// over ones derived from the Page; that branch returns without calling
					// StateHasChanged.
					BreadcrumbItems.Clear();
					if (PageLayout.BreadcrumbItems.Any())
					{
						BreadcrumbItems = PageLayout.BreadcrumbItems.ToList();
						return;
					}

					// A Page that is neither a post nor a page leaves the trail empty.
					switch (x)
					{
						// For a post, the trail is the blog title linked to the blog permalink,
						// then the route as its own crumb when present, then the unlinked post
						// title; e.g. Route "/news" gives the label "news" and a link made by
						// appending the route to the permalink.
						case PostBaseDto post:
							BreadcrumbItems.Add(new BreadcrumbItem(post.BlogTitle, post.BlogPermalink));
							if (!string.IsNullOrEmpty(post.Route))
							{
								BreadcrumbItems.Add(new BreadcrumbItem(post.Route.TrimStart('/'),
									post.BlogPermalink.AppendPathSegment(post.Route)));
							}

							BreadcrumbItems.Add(new BreadcrumbItem(post.Title));
							StateHasChanged();
							break;

						case PageBaseDto page:
							// NavigationTitle is used unless it is null, so an empty navigation
							// title still wins over Title.
							BreadcrumbItems.Add(new BreadcrumbItem(page.NavigationTitle ?? page.Title));
							StateHasChanged();
							break;
					}
				})
				.DisposeWith(this);

			// Re-renders on every layout title emission so the header follows title changes made
			// elsewhere.
			PageLayout.Title
				.Subscribe(x => { StateHasChanged(); }).DisposeWith(this);
			base.OnInitialized();
		}

		protected override async Task OnParametersSetAsync()
		{
			await base.OnParametersSetAsync();
			// With no Toolbar, fragments from an earlier parameter set are left in place.
			if (Toolbar != null)
			{
				var items = await PageToolbarManager.GetItemsAsync(Toolbar);
				// Cleared before the option check, so when RenderToolbar is false the local list
				// stays empty and only PageLayout receives the items.
				ToolbarItemRenders.Clear();

				if (!Options.Value.RenderToolbar)
				{
					// Replaces the layout's items rather than appending, so repeated parameter
					// sets don't duplicate them.
					PageLayout.ToolbarItems.Clear();
					foreach (var item in items)
					{
						PageLayout.ToolbarItems.Add(item);
					}

					return;
				}

				foreach (var item in items)
				{
					// A foreach variable is fresh on each pass, so each fragment renders the
					// component type and arguments of its own item.
					RenderFragment ComponentRender()
					{
						return builder =>
						{
							// The component takes sequence 0 and its attributes follow from 1, on
							// every render.
							var sequence = 0;

							builder.OpenComponent(sequence, item.ComponentType);
							if (item.Arguments != null)
							{
								foreach (var argument in item.Arguments)
								{
									builder.AddAttribute(++sequence, argument.Key, argument.Value);
								}
							}

							builder.CloseComponent();
						};
					}

					ToolbarItemRenders.Add(ComponentRender());
				}
			}
		}
	}
}
