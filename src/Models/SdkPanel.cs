/*
 * Immutable identity of a panel: its id, name and division id.
 */
using System;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class SdkPanel
    {
        /// <summary>
        /// All three values must be non-empty, and an empty string throws ArgumentNullException
        /// just as null does, so a built panel always has all three set.
        /// </summary>
        public SdkPanel(string panelId, string panelName, string panelDivisionId)
        {
            if (string.IsNullOrEmpty(panelId))
            {
                throw new ArgumentNullException(nameof(panelId));
            }

            if (string.IsNullOrEmpty(panelName))
            {
                throw new ArgumentNullException(nameof(panelName));
            }

            if (string.IsNullOrEmpty(panelDivisionId))
            {
                throw new ArgumentNullException(nameof(panelDivisionId));
            }

            Id = panelId;
            Name = panelName;
            DivisionId = panelDivisionId;
        }

        public string Id { get; }

        public string Name { get; }

        public string DivisionId { get; }
    }
}
