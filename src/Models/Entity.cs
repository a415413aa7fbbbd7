/*
 * Immutable reference to a panel, area or point attached to an intrusion event, holding its id,
 * division id and name; every argument is optional and may stay null.
 */
namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class Entity
    {
        public Entity(
            string entityId = null,
            string entityDivisionId = null,
            string entityName = null)
        {
            EntityId = entityId;
            EntityDivisionId = entityDivisionId;
            EntityName = entityName;
        }

        public string EntityId { get; }

        public string EntityName { get; }

        public string EntityDivisionId { get; }
    }
}
