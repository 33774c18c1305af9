/*
 * Reads tenant display values from Values: the title falls back to the tenant name and the
 * description falls back to null when its entry is missing.
 */
using System.Extensions.Collections.Generic;

using Tjt.AspNetCore.WebAssembly.MultiTenancy;

namespace Peldevio.Gambling.Public.Themes.Basic.Tenant
{
    public static class TenantExtensions
    {
        public static string GetTitle(this ICurrentTenant tenant)
        {
            return tenant.Values.GetOrDefault("Title", tenant.Name);
        }

        public static string GetDescription(this ICurrentTenant tenant)
        {
            return tenant.Values.GetOrDefault("Description", null);
        }
    }
}
