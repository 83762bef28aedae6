// Stands in for the 1099 wizard (QB1099Wizard) (namespace QB1099Wizard.Commands): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The arguments of the entity data sets' load and update commands.
using System;
using System.Collections.Generic;

namespace QB1099Wizard.Commands
{
    /// <summary>
    /// Arguments of EntityLoadCommand and EntityUpdateCommand: for a load, the list the host fills with the entities it
    /// reads (the data set's own list); for an update, the entities the host saves.
    /// </summary>
    public class EntityCommandEventArgs<T> : EventArgs
    {
        public EntityCommandEventArgs(List<T> entities)
        {
            Entities = entities;
        }

        public List<T> Entities { get; }
    }
}
