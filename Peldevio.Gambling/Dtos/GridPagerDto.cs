namespace Peldevio.Gambling.Dtos;

/// <summary>The position of a page in a paged list.</summary>
public class GridPagerDto
{
    public int CurrentPage { get; set; }

    public int RowsPerPage { get; set; }

    public int TotalRows { get; set; }

    public int TotalPages { get; set; }
}
