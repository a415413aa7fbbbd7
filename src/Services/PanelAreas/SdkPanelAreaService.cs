/*
 * Adapts the Ace integration's panel area service to SdkPanelArea, rejecting null or empty ids and
 * converting each area it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Ace.Integration.Models;
using Ixdalin.Intrusion.Ace.Integration.Services;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.PanelAreas
{
    internal sealed class SdkPanelAreaService : ISdkPanelAreaService
    {
        private readonly IAcePanelAreaService _acePanelAreaService;

        public SdkPanelAreaService(IAcePanelAreaService acePanelAreaService)
        {
            _acePanelAreaService = acePanelAreaService ?? throw new ArgumentNullException(nameof(acePanelAreaService));
        }

        public async Task<IEnumerable<SdkPanelArea>> GetAllAsync(string panelId)
        {
            if (string.IsNullOrEmpty(panelId))
            {
                throw new ArgumentNullException(nameof(panelId));
            }

            // Only the panel id is passed; the other two arguments are null.
            var areas = await _acePanelAreaService.GetAllAsync(panelId, null, null);
            // Select is lazy, so conversion runs when the caller enumerates, not here. Any
            // exception a bad area raises in the SdkPanelArea constructor, such as an ExternId
            // below 1, surfaces at that point too.
            return areas.Select(Convert);
        }

        public async Task<SdkPanelArea> GetByIdAsync(string areaId)
        {
            if (string.IsNullOrEmpty(areaId))
            {
                throw new ArgumentNullException(nameof(areaId));
            }

            var area = await _acePanelAreaService.GetByIdAsync(areaId);
            // A null from the Ace service comes back as null rather than as an exception.
            return area != null ? Convert(area) : null;
        }

        private static SdkPanelArea Convert(AcePanelArea acePanelArea)
        {
            return acePanelArea == null ? null : new SdkPanelArea(acePanelArea.Id, acePanelArea.Name, acePanelArea.PanelId, acePanelArea.ExternId);
        }
    }
}
