using System.Threading.Tasks;
using Ixdalin.Intrusion.Domain.Common;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;

/// <summary>
/// State publisher
/// </summary>
public interface ISdkStatePublisher
{
    /// <summary>
    ///  Publishes a given state changed event.
    /// </summary>
    /// <param name="stateChangedEvent"><see cref="StateChangedEvent"/></param>
    Task PublishAsync(StateChangedEvent stateChangedEvent);
}
