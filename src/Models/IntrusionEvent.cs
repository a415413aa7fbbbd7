/*
 * Mutable record of one intrusion event, filled property by property. EventNumber may be null, and
 * Panel, Area and Point are entity references that can stay unset.
 */
using System;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class IntrusionEvent
    {
        public int? EventNumber { get; set; }
        
        public string EventTypeId { get; set; }
        
        public DateTimeOffset Timestamp { get; set; }
        
        public string Message { get; set; }
        
        public Entity Panel { get; set; }
        
        public Entity Area { get; set; }
        
        public Entity Point { get; set; }
        
        public string UserName { get; set; }
        
        public bool Transient { get; set; }
    }
}
