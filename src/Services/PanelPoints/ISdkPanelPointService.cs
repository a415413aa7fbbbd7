using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.PanelPoints;

/// <summary>
/// Panel Point service
/// </summary>
public interface ISdkPanelPointService
{
    /// <summary>
    /// Get all panel points by panel id using the SDK
    /// </summary>
    /// <param name="panelId">Panel Id</param>
    Task<IEnumerable<SdkPanelPoint>> GetAllAsync(string panelId);

    /// <summary>
    /// Gets the panel point for a given panel point id.
    /// </summary>
    /// <param name="pointId">Point id</param>
    Task<SdkPanelPoint> GetByIdAsync(string pointId);
}
