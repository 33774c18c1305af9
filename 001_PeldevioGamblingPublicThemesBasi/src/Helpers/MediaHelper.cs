/*
 * Builds resized image URLs for image and banner blocks by adding width and height query
 * parameters to the media's public URL. The height comes from the block's aspect setting. Both
 * overloads use the same null checks and the same height rules, so a change to one usually needs
 * the same change in the other.
 */
using System;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Cms.Fields;
using FluentValidation;
using Peldevio.Gambling.Cms.Models;

namespace Peldevio.Gambling.Public.Themes.Basic.Helpers;

public class MediaHelper
{
    public string ResizeImage(ImageBlockDto block, int width)
    {
        // Any missing link from the block to its media yields null rather than a URL, so callers
        // must handle a null result.
        if (block == null || block.Body == null || block.Body.Media == null)
        {
            return null;
        }

        int? height;
        // The height uses integer arithmetic and drops any remainder; for example, width 100 with
        // Aspect16_9 gives 100 * 9 / 16 = 56.
        if (block.Aspect.Value == ImageAspect.Aspect1_2)
        {
            height = width * 2 / 3;
        }
        else if (block.Aspect.Value == ImageAspect.Aspect2_1)
        {
            height = width * 3 / 2;
        }
        else if (block.Aspect.Value == ImageAspect.Aspect16_9)
        {
            height = width * 9 / 16;
        }
        else if (block.Aspect.Value == ImageAspect.Aspect1_1)
        {
            height = width;
        }
        else
        {
            // Any aspect not matched above leaves the height unset, so only the width constrains
            // the image.
            height = null;
        }

        // Flurl's Url converts implicitly to string when it is returned.
        return Flurl.Url.Parse(block.Body.Media.PublicUrl).SetQueryParams(new
        {
            width = width,
            height = height
        });
    }

    /// <summary>
    /// Applies the same aspect-to-height rules as the image-block overload, but to a banner block's
    /// media.
    /// </summary>
    public string ResizeImage(BannerBlockDto block, int width)
    {
        if (block == null || block.Body == null || block.Body.Media == null)
        {
            return null;
        }

        int? height;
        if (block.Aspect.Value == ImageAspect.Aspect1_2)
        {
            height = width * 2 / 3;
        }
        else if (block.Aspect.Value == ImageAspect.Aspect2_1)
        {
            height = width * 3 / 2;
        }
        else if (block.Aspect.Value == ImageAspect.Aspect16_9)
        {
            height = width * 9 / 16;
        }
        else if (block.Aspect.Value == ImageAspect.Aspect1_1)
        {
            height = width;
        }
        else
        {
            height = null;
        }

        return Flurl.Url.Parse(block.Body.Media.PublicUrl).SetQueryParams(new
        {
            width = width,
            height = height
        });
    }
}
