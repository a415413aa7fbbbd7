using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Intrusion.Sdk.Integration.Configuration;

/// <summary>
/// Handling configuration for the SDK
/// </summary>
public sealed class SdkOptions
{
    public RequestedEventOptions AreaAndPointEventOptions { get; set; } = new RequestedEventOptions();

    public RequestedEventOptions EventLogOptions { get; set; } = new RequestedEventOptions();

    public RequestedEventOptions PanelStateOptions { get; set; } = new RequestedEventOptions();

    /// <summary>
    /// Gets or sets a value indicating the time in seconds for the panel context
    /// cache of the sdk panel state service. (default = 60)
    /// </summary>
    [Range(0, int.MaxValue)]
    public int ContextCacheTimeoutInSeconds { get; set; } = 60;

    /// <summary>
    /// Gets or sets the time in seconds between two state synchronization attempts (default = 30)
    /// </summary>
    [Range(0, int.MaxValue)]
    public int SyncDelayInSeconds { get; set; } = 30;
}
