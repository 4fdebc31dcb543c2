/*
 * Sets a query parameter on a Flurl Url only when the value is non-null; a null value returns the
 * same Url unchanged, so optional filters can be chained freely.
 */
using Flurl;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Extensions
{
    internal static class UrlExtensions
    {
        public static Url SetQueryParamIfNotNull(this Url query, string name, object value)
        {
            if (value == null)
            {
                return query;
            }
            else
            {
                return query.SetQueryParam(name, value);
            }
        }
    }
}
