using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Intrusion.Sdk.Integration.Configuration;

/// <summary>
/// Handling configuration for the requested events of sdk
/// </summary>
public sealed class RequestedEventOptions
{
    /// <summary>
    /// Gets or sets the time in seconds until the asynchronous request for the event metadata is restarted in case of timeout (default = 60).
    /// </summary>
    [Range(0, int.MaxValue)]
    public int MetadataRetrievalSeconds { get; set; } = 60;

    /// <summary>
    /// Gets or sets the next time (in seconds) the event metadata should be queried if the last request timed out (default = 5).
    /// </summary>
    [Range(0, int.MaxValue)]
    public int IntervalInSeconds { get; set; } = 5;
}
