/*
 * Describes an event type with a required id, domain id and name, and an optional description,
 * tags, properties and categories; missing collections become empty ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class EventType
    {
        public EventType(
            string id,
            string domainId,
            string name,
            string description = null,
            IEnumerable<string> tags = null,
            IDictionary<string, string> properties = null,
            IEnumerable<string> categories = null)
        {
            // An empty string is rejected like null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            if (string.IsNullOrEmpty(domainId))
            {
                throw new ArgumentNullException(nameof(domainId));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            Id = id;
            DomainId = domainId;
            Name = name;
            Description = description;
            // Tags and categories are copied into new lists, so later changes to the caller's
            // sequences do not reach here. The properties dictionary is kept by reference.
            Tags = tags != null ? tags.ToList() : new List<string>();
            Properties = properties ?? new Dictionary<string, string>();
            Categories = categories != null ? categories.ToList() : new List<string>();
        }

        /// <summary>
        /// The length limits are only annotations for data-annotation validation; the constructor
        /// does not check them.
        /// </summary>
        [MaxLength(32)]
        public string Id { get; }

        [MaxLength(8)]
        public string DomainId { get; }

        public string Name { get; }

        public string Description { get; }

        public IList<string> Tags { get; }

        public IDictionary<string, string> Properties { get; }

        public IList<string> Categories { get; }
    }
}
