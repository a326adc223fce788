/*
 * Plain data holder for a Guid identifier, a status flag and a creation timestamp.
 */
using System;

namespace PeldaTec.Entities.Entities
{
    public class BaseEntity
    {
        public Guid sysId { get; set; }
        public bool Status { get; set; }
        public DateTimeOffset CreatedOn { get; set; }

    }
}
