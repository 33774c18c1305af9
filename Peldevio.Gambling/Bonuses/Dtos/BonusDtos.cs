using Peldevio.Gambling.Cms.Content;
using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Limits.Dtos;

namespace Peldevio.Gambling.Bonuses.Dtos;

/// <summary>A promotion: the terms of a bonus and its CMS content.</summary>
public class BonusTemplateDto
{
    public Guid Id { get; set; }

    public string BonusDisplayName { get; set; } = string.Empty;

    public BonusKind BonusKind { get; set; }

    /// <summary>The bonus as a percentage of the deposit.</summary>
    public decimal BonusPercent { get; set; }

    /// <summary>How many times the bonus must be wagered.</summary>
    public decimal BonusTurnover { get; set; }

    /// <summary>The wagering coefficient stated in the terms.</summary>
    public decimal WageringCoefficient { get; set; }

    /// <summary>Days the bonus stays valid.</summary>
    public int BonusValidity { get; set; }

    /// <summary>The smallest qualifying deposit and the largest bonus, per currency.</summary>
    public List<LimitDto> DepositLimits { get; set; } = [];

    public PromotionContentTypeDto? Content { get; set; }
}

/// <summary>The promotions on offer.</summary>
public class PromotionListDto
{
    public List<BonusTemplateDto> Bonuses { get; set; } = [];
}

/// <summary>One page of the bonuses a player received.</summary>
public class BonusHistoryDto
{
    public List<BonusDto> List { get; set; } = [];

    public GridPagerDto Pager { get; set; } = new();
}

/// <summary>A bonus a player received.</summary>
public class BonusDto
{
    public Guid Id { get; set; }

    public string Name { get; set; } = string.Empty;

    public BonusKind Kind { get; set; }

    public PostingStatus Status { get; set; }

    public DateTime Created { get; set; }

    public decimal BonusAmountValue { get; set; }

    /// <summary>How many times the bonus must be wagered.</summary>
    public decimal WageringRequirement { get; set; }

    /// <summary>The amount that must be wagered.</summary>
    public decimal WageringAmountValue { get; set; }
}
