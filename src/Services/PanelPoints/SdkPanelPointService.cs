/*
 * Adapts panel points from the ACE point service into SDK point models. Each public method rejects
 * a null or empty id, awaits the ACE service, and maps what it returns through the static Convert,
 * which copies five fields. A point that the ACE service does not find comes back as null instead
 * of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Ace.Integration.Services;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.PanelPoints
{
    /// <summary>
    /// Service for managing panel points.
    /// </summary>
    internal sealed class SdkPanelPointService : ISdkPanelPointService
    {
        private readonly IAcePanelPointService _acePanelPointService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkPanelPointService"/> class.
        /// </summary>
        public SdkPanelPointService(IAcePanelPointService acePanelPointService)
        {
            _acePanelPointService = acePanelPointService ?? throw new ArgumentNullException(nameof(acePanelPointService));
        }

        /// <inheritdoc />
        public async Task<IEnumerable<SdkPanelPoint>> GetAllAsync(string panelId)
        {
            // An empty string is rejected the same way as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(panelId))
            {
                throw new ArgumentNullException(nameof(panelId));
            }
            var points = await _acePanelPointService.GetAllAsync(panelId: panelId);
            // Select is deferred, so Convert runs each time the caller enumerates the result. Any
            // null entry maps to null.
            return points.Select(Convert);
        }

        /// <inheritdoc />
        public async Task<SdkPanelPoint> GetByIdAsync(string pointId)
        {
            if (string.IsNullOrEmpty(pointId))
            {
                throw new ArgumentNullException(nameof(pointId));
            }
            var acePoint = await _acePanelPointService.GetAsync(pointId);
            return acePoint != null ? Convert(acePoint) : null;
        }

        /// <summary>
        /// Convert an ACE point to a SDK point.
        /// </summary>
        /// <param name="acePoint">The ACE point to convert.</param>
        /// <returns>The converted SDK point.</returns>
        private static SdkPanelPoint Convert(Ace.Integration.Models.AcePanelPoint acePoint)
        {
            // The null check lets Convert be used directly in Select over lists that may hold null
            // entries.
            if (acePoint != null)
            {
                return new SdkPanelPoint(
                    acePoint.Id,
                    acePoint.Name,
                    acePoint.PanelId,
                    acePoint.ExternId,
                    acePoint.AreaId);
            }

            return null;
        }
    }
}
