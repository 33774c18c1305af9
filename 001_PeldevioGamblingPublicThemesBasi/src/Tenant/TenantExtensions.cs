using System.Extensions.Collections.Generic;

using Tjt.AspNetCore.WebAssembly.MultiTenancy;

namespace Peldevio.Gambling.Public.Themes.Basic.Tenant
{
    public static class TenantExtensions
    {
        public static string GetTitle(this ICurrentTenant tenent)
        {
            // Falls back to the tenant name when no "Title" value is set, so a title is always
            // returned.
            return tenent.Values.GetOrDefault("Title", tenent.Name);
        }

        public static string GetDescription(this ICurrentTenant tenent)
        {
            // Returns null when no "Description" value is set.
            return tenent.Values.GetOrDefault("Description", null);
        }
    }
}
