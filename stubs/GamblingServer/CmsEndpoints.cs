// Stand-in for the product's backend: CMS pages and posts (header Page-Content), navigation, site, error contents,
// promotions, and the printable copy of an about page.
using System.Text;
using System.Text.RegularExpressions;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Cms.Regions;
using Peldevio.Gambling.Enums;

namespace GamblingServer;

/// <summary>content, content/navigation, content/error, sites/gambling, bonuses, download-terms.</summary>
public static partial class CmsEndpoints
{
    private const int PostsPerPage = 4;

    public static void MapCmsEndpoints(this WebApplication app)
    {
        app.MapGet("/api/content", Content);
        app.MapGet("/api/content/navigation", (GamblingStore store) => store.Site.Navigation);
        app.MapGet("/api/sites/gambling", (GamblingStore store) => store.Site.Site);
        app.MapGet("/api/content/error/{typeId}", (string typeId, GamblingStore store) =>
            store.Errors.FirstOrDefault(e => e.TypeId == typeId) is { } error ? Results.Json(error) : Results.NotFound());

        app.MapGet("/api/bonuses", (GamblingStore store) => new PromotionListDto { Bonuses = store.Bonuses });
        app.MapGet("/bonuses/{kind}", (BonusKind kind, GamblingStore store) =>
            new PromotionListDto { Bonuses = [.. store.Bonuses.Where(b => kind == BonusKind.All || b.BonusKind == kind)] });
        app.MapGet("/api/bonuses/get/{slug}", (string slug, GamblingStore store) =>
            store.Bonuses.FirstOrDefault(b => b.Id.ToString() == slug) is { } bonus ? Results.Json(bonus) : Results.NotFound());

        app.MapGet("/api/application-configuration/download-terms", (Guid link, GamblingStore store) =>
            store.Pages.Values.OfType<AboutPageDto>().FirstOrDefault(p => p.Id == link) is { } page
                ? Results.File(Pdf(page.Title, page.Blocks.SelectMany(TextOf)), "application/pdf", "terms.pdf")
                : Results.NotFound());
    }

    /// <summary>
    /// The page or post of <paramref name="slug"/> (the start page when empty); a game's server id gives the frame page of
    /// that game; the blog page carries page <paramref name="pagenum"/> of the posts of <paramref name="route"/> and
    /// <paramref name="category"/>. Anything else is a page with TypeId "404".
    /// </summary>
    private static IResult Content(string? slug, string? route, string? category, int? pagenum, HttpContext context, GamblingStore store)
    {
        RoutedContentBaseDto page;
        if (string.IsNullOrEmpty(slug))
            page = store.Pages.Values.OfType<PageBaseDto>().First(p => p.IsStartPage);
        else if (store.Pages.TryGetValue(slug, out var found))
            page = found is BlogPageDto blog ? WithArchive(blog, route, category, pagenum ?? 1, store) : found;
        else if (store.Games.FirstOrDefault(g => string.Equals(g.ServerId, slug, StringComparison.OrdinalIgnoreCase)) is { } game)
        {
            var frame = GamblingStore.Clone(store.FrameTemplate);
            (frame.Id, frame.Slug, frame.Title, frame.Permalink) = (GamblingStore.IdOf(slug), slug, game.Title, $"/casino/{slug}");
            frame.Game = new FrameGameRegionDto { GameId = new() { Value = game.ServerId }, Provider = new() { Value = game.Provider }, Gateway = new() { Value = game.Gateway },
                HideFooter = new() { Value = true } };
            page = frame;
        }
        else
            page = new StandardPageDto { TypeId = "404", Slug = slug, Title = "Not found" };

        context.Response.Headers["Page-Content"] = page.GetType().Name[..^"Dto".Length];
        return Results.Json((object)page);
    }

    private static BlogPageDto WithArchive(BlogPageDto blog, string? route, string? category, int pagenum, GamblingStore store)
    {
        var posts = store.Posts
            .Where(p => string.IsNullOrEmpty(route) || p.Route.Trim('/').Equals(route.Trim('/'), StringComparison.OrdinalIgnoreCase))
            .Where(p => string.IsNullOrEmpty(category) || p.Category?.Slug == category)
            .ToList();
        var (rows, pager) = GamblingStore.PageOf(posts, pagenum, PostsPerPage);
        var copy = GamblingStore.Clone(blog);
        copy.Archive = new PostArchiveDto<PostInfoDto>
        {
            CurrentPage = pager.CurrentPage, TotalPages = pager.TotalPages,
            Posts = [.. rows.Select(p => new PostInfoDto
            {
                Id = p.Id, Title = p.Title, Permalink = p.Permalink, Excerpt = $"<p>{p.MetaDescription}</p>", Published = p.Published,
                PrimaryImage = p.PrimaryImage
            })]
        };
        return copy;
    }

    /// <summary>The plain text of a block (HTML tags removed), for the printable copy.</summary>
    private static IEnumerable<string> TextOf(BlockDto block) => block switch
    {
        HtmlBlockDto html => [Tags().Replace(html.Body.Value.Replace("</p>", "\n").Replace("</h2>", "\n"), "")],
        TextBlockDto text => [text.Body.Value],
        ColumnBlockDto column => column.Items.SelectMany(TextOf),
        _ => []
    };

    /// <summary>A one-page PDF document of a title and lines of text (Helvetica, no wrapping beyond 90 characters).</summary>
    private static byte[] Pdf(string title, IEnumerable<string> texts)
    {
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        var lines = texts.SelectMany(t => t.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            .SelectMany(l => l.Chunk(90).Select(c => new string(c)));
        var stream = new StringBuilder($"BT /F1 18 Tf 50 790 Td ({Escape(title)}) Tj /F1 11 Tf 0 -30 Td 14 TL");
        foreach (var line in lines)
            stream.Append($" ({Escape(line)}) Tj T*");
        stream.Append(" ET");
        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {Encoding.Latin1.GetByteCount(stream.ToString())} >>\nstream\n{stream}\nendstream"
        ];
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }

    [GeneratedRegex("<[^>]+>")]
    private static partial Regex Tags();
}
