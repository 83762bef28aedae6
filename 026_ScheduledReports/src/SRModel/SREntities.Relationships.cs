// The model's assembly attributes, which the entity code generator writes at the top of SREntities.cs and which the
// first commit's copy lacks: they mark the assembly as holding the SRModel entity types and declare the relationship
// that the navigation properties (abmc_scheduled_report_task, abmc_scheduled_report_schedule) name.
using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;

[assembly: EdmSchemaAttribute()]
[assembly: EdmRelationshipAttribute("SRModel", "FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule",
    "abmc_scheduled_report_schedule", RelationshipMultiplicity.One, typeof(SRModel.abmc_scheduled_report_schedule),
    "abmc_scheduled_report_task", RelationshipMultiplicity.Many, typeof(SRModel.abmc_scheduled_report_task))]
