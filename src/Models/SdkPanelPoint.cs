/*
 * Describes a point on a panel with the same checks as an area, plus an optional area id.
 */
using System;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class SdkPanelPoint
    {
        /// <summary>
        /// A null areaId is accepted and stored as is.
        /// </summary>
        public SdkPanelPoint(string pointId, string pointName, string panelId, int externId, string areaId = null)
        {
            if (string.IsNullOrEmpty(pointId))
            {
                throw new ArgumentNullException(nameof(pointId));
            }

            if (string.IsNullOrEmpty(pointName))
            {
                throw new ArgumentNullException(nameof(pointName));
            }

            if (string.IsNullOrEmpty(panelId))
            {
                throw new ArgumentNullException(nameof(panelId));
            }

            if (externId < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(externId));
            }

            Id = pointId;
            Name = pointName;
            PanelId = panelId;
            ExternId = externId;
            AreaId = areaId;
        }

        /// <summary>
        /// Every property has a public setter, so the constructor's checks hold only for the values
        /// it was given; later assignments are not validated.
        /// </summary>
        public string Id { get; set; }

        public string Name { get; set; }

        public int ExternId { get; set; }

        public string PanelId { get; set; }

        public string AreaId { get; set; }
    }
}
