using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.PanelAreas;

/// <summary>
/// Panel Area service
/// </summary>
public interface ISdkPanelAreaService
{
    /// <summary>
    /// Get all panel areas by panel id using the SDK
    /// </summary>
    /// <param name="panelId">Panel Id</param>
    Task<IEnumerable<SdkPanelArea>> GetAllAsync(string panelId);

    /// <summary>
    /// Gets the panel area for a given panel area id.
    /// </summary>
    /// <param name="areaId">Area id</param>
    Task<SdkPanelArea> GetByIdAsync(string areaId);
}
