/*
 * Holds compile-time address constants for two services, API and license, each in a live and a
 * development form.
 */
using System;
using Newtonsoft.Json;

namespace com.dormetro.windows.license.structs
{
    /// <summary>
    /// Define the URL of DORMETRO server
    /// </summary>
    public struct ApiURL
    {
        public const String live = "https://api-meb.dormetro.com/api";
        public const String develop = "https://dev-meb-api.dormetro.com/api";
        /// <summary>
        /// The license hosts are bare domains, unlike the API addresses above, which end in a path
        /// segment.
        /// </summary>
        public const String licenseDomain = "https://license.dormetro.com";
        public const String licenseDomainDev = "https://dev-license.dormetro.com";
    }
}
