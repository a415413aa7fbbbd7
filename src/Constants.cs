using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.Intrusion.Sdk.Integration
{
    /// <summary>
    /// Constant values used in the SDK integration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Constants
    {
        /// <summary>
        /// Division id shared by common entities.
        /// </summary>
        public static string CommonDivisionId = "FF0000D300000002";
        /// <summary>
        /// Domain id stamped on every published intrusion event.
        /// </summary>
        public static string IntrusionDomainId = "IP";
    }
}
