/*
 * Immutable description of an area on a panel, checked once at construction.
 */
using System;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class SdkPanelArea
    {
        /// <summary>
        /// Id, name and owning panel id must be non-empty; an empty string throws
        /// ArgumentNullException like null.
        /// </summary>
        public SdkPanelArea(string areaId, string areaName, string panelId, int externId)
        {
            if (string.IsNullOrEmpty(areaId))
            {
                throw new ArgumentNullException(nameof(areaId));
            }

            if (string.IsNullOrEmpty(areaName))
            {
                throw new ArgumentNullException(nameof(areaName));
            }

            if (string.IsNullOrEmpty(panelId))
            {
                throw new ArgumentNullException(nameof(panelId));
            }

            // The external number starts at 1; 0 or any negative value throws
            // ArgumentOutOfRangeException.
            if (externId < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(externId));
            }

            Id = areaId;
            Name = areaName;
            PanelId = panelId;
            ExternId = externId;
        }

        public string Id { get; }

        public string Name { get; }

        public string PanelId { get; }

        public int ExternId { get; }
    }
}
