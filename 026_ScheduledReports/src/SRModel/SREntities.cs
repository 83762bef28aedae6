#pragma warning disable 1591

namespace SRModel
{
    using System;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// There are no comments for SREntities in the schema.
    /// </summary>
    public partial class SREntities : ObjectContext
    {
        /// <summary>
        /// Initializes a new SREntities object using the connection string found in the 'SREntities' section of the application configuration file.
        /// </summary>
        public SREntities() : 
                base("name=SREntities", "SREntities")
        {
            // Lazy loading lets a schedule's task collection load on first access, which
            // DeSerialize depends on when it enumerates abmc_scheduled_report_task with no
            // explicit Include.
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }
        /// <summary>
        /// Initialize a new SREntities object.
        /// </summary>
        public SREntities(string connectionString) : 
                base(connectionString, "SREntities")
        {
            // Each constructor sets lazy loading, so the choice of constructor never changes how
            // navigation properties load.
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }
        /// <summary>
        /// Initialize a new SREntities object.
        /// </summary>
        public SREntities(EntityConnection connection) : 
                base(connection, "SREntities")
        {
            // With an EntityConnection passed in, the caller owns that connection, but lazy
            // loading still goes through this context.
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }
        /// <summary>
        /// Partial hook called after the options are set, so an implementation sees lazy loading
        /// already on.
        /// </summary>
        partial void OnContextCreated();
        #region ObjectSet Properties
        /// <summary>
        /// There are no comments for abmc_scheduled_report_schedule in the schema.
        /// </summary>
        public ObjectSet<abmc_scheduled_report_schedule> abmc_scheduled_report_schedule
        {
            get
            {
                // The ObjectSet is built once on first use and then reused for the life of this
                // context.
                if ((_abmc_scheduled_report_schedule == null))
                {
                    // The entity set name passed here has to match the container's set name, or
                    // creation fails at run time.
                    _abmc_scheduled_report_schedule = base.CreateObjectSet<abmc_scheduled_report_schedule>("abmc_scheduled_report_schedule");
                }
                return _abmc_scheduled_report_schedule;
            }
        }
        private ObjectSet<abmc_scheduled_report_schedule> _abmc_scheduled_report_schedule;
        /// <summary>
        /// There are no comments for abmc_scheduled_report_task in the schema.
        /// </summary>
        public ObjectSet<abmc_scheduled_report_task> abmc_scheduled_report_task
        {
            get
            {
                // Built on first use and cached, like the schedule set.
                if ((_abmc_scheduled_report_task == null))
                {
                    _abmc_scheduled_report_task = base.CreateObjectSet<abmc_scheduled_report_task>("abmc_scheduled_report_task");
                }
                return _abmc_scheduled_report_task;
            }
        }
        private ObjectSet<abmc_scheduled_report_task> _abmc_scheduled_report_task;
        #endregion
        #region AddTo Methods
        /// <summary>
        /// Deprecated Method for adding a new object to the abmc_scheduled_report_schedule EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToabmc_scheduled_report_schedule(abmc_scheduled_report_schedule abmc_scheduled_report_schedule)
        {
            // Adds in the Added state; nothing reaches the database until SaveChanges is called on
            // this context.
            base.AddObject("abmc_scheduled_report_schedule", abmc_scheduled_report_schedule);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the abmc_scheduled_report_task EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToabmc_scheduled_report_task(abmc_scheduled_report_task abmc_scheduled_report_task)
        {
            // Adds in the Added state; its schedule_id or schedule reference has to point at an
            // existing or added schedule before saving.
            base.AddObject("abmc_scheduled_report_task", abmc_scheduled_report_task);
        }
        #endregion
    }
    #region Entities
    
    /// <summary>
    /// There are no comments for Model.abmc_scheduled_report_schedule in the schema.
    /// </summary>
    /// <KeyProperties>
    /// schedule_id
    /// </KeyProperties>
    [EdmEntityTypeAttribute(NamespaceName="SRModel", Name="abmc_scheduled_report_schedule")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class abmc_scheduled_report_schedule : EntityObject
    {
        /// <summary>
        /// Create a new abmc_scheduled_report_schedule object.
        /// </summary>
        /// <param name="schedule_id">Initial value of the schedule_id property.</param>
        /// <param name="schedule_is_active_bool">Initial value of the schedule_is_active_bool property.</param>
        /// <param name="schedule_frequency">Initial value of the schedule_frequency property.</param>
        /// <param name="schedule_recurrence">Initial value of the schedule_recurrence property.</param>
        /// <param name="schedule_last_attempt_status">Initial value of the schedule_last_attempt_status property.</param>
        /// <param name="email_notify_before_send_required_bool">Initial value of the email_notify_before_send_required_bool property.</param>
        /// <param name="retry_count">Initial value of the retry_count property.</param>
        public static abmc_scheduled_report_schedule Createabmc_scheduled_report_schedule(global::System.Int32 schedule_id, global::System.Boolean schedule_is_active_bool, global::System.Int16 schedule_frequency, global::System.Int16 schedule_recurrence, global::System.Int16 schedule_last_attempt_status, global::System.Boolean email_notify_before_send_required_bool, global::System.Int16 retry_count)
        {
            // Sets only the non-nullable columns; nullable ones such as names, dates and e-mail
            // fields stay null until assigned.
            abmc_scheduled_report_schedule abmc_scheduled_report_schedule = new abmc_scheduled_report_schedule();
            abmc_scheduled_report_schedule.schedule_id = schedule_id;
            abmc_scheduled_report_schedule.schedule_is_active_bool = schedule_is_active_bool;
            abmc_scheduled_report_schedule.schedule_frequency = schedule_frequency;
            abmc_scheduled_report_schedule.schedule_recurrence = schedule_recurrence;
            abmc_scheduled_report_schedule.schedule_last_attempt_status = schedule_last_attempt_status;
            abmc_scheduled_report_schedule.email_notify_before_send_required_bool = email_notify_before_send_required_bool;
            abmc_scheduled_report_schedule.retry_count = retry_count;
            return abmc_scheduled_report_schedule;
        }
        #region Primitive Properties
        /// <summary>
        /// There are no comments for Property schedule_id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 schedule_id
        {
            get
            {
                return _schedule_id;
            }
            set
            {
                // The key is written only when it differs, because changing the key of an entity
                // that is already tracked throws.
                if (_schedule_id != value)
                {
                    Onschedule_idChanging(value);
                    ReportPropertyChanging("schedule_id");
                    // SetValidValue passes value types through unchanged; the call keeps every
                    // setter in the same shape.
                    _schedule_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("schedule_id");
                    Onschedule_idChanged();
                }
            }
        }
        private global::System.Int32 _schedule_id;
        partial void Onschedule_idChanging(global::System.Int32 value);
        partial void Onschedule_idChanged();
    
        /// <summary>
        /// There are no comments for Property schedule_name in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String schedule_name
        {
            get
            {
                return _schedule_name;
            }
            set
            {
                ReportPropertyChanging("schedule_name");
                // The true argument allows null, which matches the column being nullable.
                _schedule_name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("schedule_name");
            }
        }
        private global::System.String _schedule_name;
    
        /// <summary>
        /// There are no comments for Property schedule_is_active_bool in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean schedule_is_active_bool
        {
            get
            {
                return _schedule_is_active_bool;
            }
            set
            {
                ReportPropertyChanging("schedule_is_active_bool");
                _schedule_is_active_bool = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("schedule_is_active_bool");
            }
        }
        private global::System.Boolean _schedule_is_active_bool;
    
        /// <summary>
        /// There are no comments for Property start_datetime in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> start_datetime
        {
            get
            {
                return _start_datetime;
            }
            set
            {
                ReportPropertyChanging("start_datetime");
                _start_datetime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("start_datetime");
            }
        }
        private Nullable<global::System.DateTime> _start_datetime;
    
        /// <summary>
        /// There are no comments for Property schedule_frequency in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 schedule_frequency
        {
            get
            {
                return _schedule_frequency;
            }
            set
            {
                ReportPropertyChanging("schedule_frequency");
                // Stores the numeric schedule type; DeSerialize reads 1 as daily, 2 as weekly and
                // anything else as monthly.
                _schedule_frequency = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("schedule_frequency");
            }
        }
        private global::System.Int16 _schedule_frequency;
    
        /// <summary>
        /// There are no comments for Property schedule_recurrence in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 schedule_recurrence
        {
            get
            {
                return _schedule_recurrence;
            }
            set
            {
                ReportPropertyChanging("schedule_recurrence");
                // Holds the week or month interval, and 1 for daily schedules, which have no
                // interval of their own.
                _schedule_recurrence = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("schedule_recurrence");
            }
        }
        private global::System.Int16 _schedule_recurrence;
    
        /// <summary>
        /// There are no comments for Property schedule_last_attempt_status in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 schedule_last_attempt_status
        {
            get
            {
                return _schedule_last_attempt_status;
            }
            set
            {
                ReportPropertyChanging("schedule_last_attempt_status");
                // Holds the cast value of Schedule.LastStatus, so reordering that enum changes how
                // stored rows are read.
                _schedule_last_attempt_status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("schedule_last_attempt_status");
            }
        }
        private global::System.Int16 _schedule_last_attempt_status;
    
        /// <summary>
        /// There are no comments for Property last_attempted_datetime in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> last_attempted_datetime
        {
            get
            {
                return _last_attempted_datetime;
            }
            set
            {
                ReportPropertyChanging("last_attempted_datetime");
                _last_attempted_datetime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("last_attempted_datetime");
            }
        }
        private Nullable<global::System.DateTime> _last_attempted_datetime;
    
        /// <summary>
        /// There are no comments for Property email_ids in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String email_ids
        {
            get
            {
                return _email_ids;
            }
            set
            {
                ReportPropertyChanging("email_ids");
                // Holds the recipients joined with ';', so an address that itself contains ';'
                // comes back split in two.
                _email_ids = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email_ids");
            }
        }
        private global::System.String _email_ids;
    
        /// <summary>
        /// There are no comments for Property email_body in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String email_body
        {
            get
            {
                return _email_body;
            }
            set
            {
                ReportPropertyChanging("email_body");
                _email_body = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email_body");
            }
        }
        private global::System.String _email_body;
    
        /// <summary>
        /// There are no comments for Property email_subject in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String email_subject
        {
            get
            {
                return _email_subject;
            }
            set
            {
                ReportPropertyChanging("email_subject");
                _email_subject = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email_subject");
            }
        }
        private global::System.String _email_subject;
    
        /// <summary>
        /// There are no comments for Property email_password in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String email_password
        {
            get
            {
                return _email_password;
            }
            set
            {
                ReportPropertyChanging("email_password");
                // Holds the PDF password for the report attachment, not a mail account password;
                // stored as given.
                _email_password = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email_password");
            }
        }
        private global::System.String _email_password;
    
        /// <summary>
        /// There are no comments for Property email_notify_before_send_required_bool in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean email_notify_before_send_required_bool
        {
            get
            {
                return _email_notify_before_send_required_bool;
            }
            set
            {
                ReportPropertyChanging("email_notify_before_send_required_bool");
                _email_notify_before_send_required_bool = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("email_notify_before_send_required_bool");
            }
        }
        private global::System.Boolean _email_notify_before_send_required_bool;
    
        /// <summary>
        /// There are no comments for Property retry_count in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 retry_count
        {
            get
            {
                return _retry_count;
            }
            set
            {
                ReportPropertyChanging("retry_count");
                // Stored as a short, so a retry count above 32767 wraps when it is cast in
                // Serialize.
                _retry_count = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("retry_count");
            }
        }
        private global::System.Int16 _retry_count;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// There are no comments for abmc_scheduled_report_task in the schema.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SRModel", "FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_task")]
        public EntityCollection<abmc_scheduled_report_task> abmc_scheduled_report_task
        {
            get
            {
                // Returns the tracked related collection, loading it lazily on first enumeration
                // while the context is open.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<abmc_scheduled_report_task>("SRModel.FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_task");
            }
            set
            {
                // A null assignment is ignored, so this setter cannot clear the collection; use
                // Clear or Remove on it instead.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<abmc_scheduled_report_task>("SRModel.FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_task", value);
                }
            }
        }
        #endregion
    }
    
    /// <summary>
    /// There are no comments for Model.abmc_scheduled_report_task in the schema.
    /// </summary>
    /// <KeyProperties>
    /// scheduled_report_task_id
    /// </KeyProperties>
    [EdmEntityTypeAttribute(NamespaceName="SRModel", Name="abmc_scheduled_report_task")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class abmc_scheduled_report_task : EntityObject
    {
        /// <summary>
        /// Create a new abmc_scheduled_report_task object.
        /// </summary>
        /// <param name="scheduled_report_task_id">Initial value of the scheduled_report_task_id property.</param>
        /// <param name="schedule_id">Initial value of the schedule_id property.</param>
        /// <param name="last_status_code">Initial value of the last_status_code property.</param>
        /// <param name="last_error_code">Initial value of the last_error_code property.</param>
        public static abmc_scheduled_report_task Createabmc_scheduled_report_task(global::System.Int32 scheduled_report_task_id, global::System.Int32 schedule_id, global::System.Int16 last_status_code, global::System.Int16 last_error_code)
        {
            // Sets only the non-nullable columns; report_id, report_name, daterange and
            // last_attempted_time stay null.
            abmc_scheduled_report_task abmc_scheduled_report_task = new abmc_scheduled_report_task();
            abmc_scheduled_report_task.scheduled_report_task_id = scheduled_report_task_id;
            abmc_scheduled_report_task.schedule_id = schedule_id;
            abmc_scheduled_report_task.last_status_code = last_status_code;
            abmc_scheduled_report_task.last_error_code = last_error_code;
            return abmc_scheduled_report_task;
        }
        #region Primitive Properties
        /// <summary>
        /// There are no comments for Property scheduled_report_task_id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 scheduled_report_task_id
        {
            get
            {
                return _scheduled_report_task_id;
            }
            set
            {
                // The key is written only when it differs, because changing the key of a tracked
                // entity throws.
                if (_scheduled_report_task_id != value)
                {
                    Onscheduled_report_task_idChanging(value);
                    ReportPropertyChanging("scheduled_report_task_id");
                    _scheduled_report_task_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("scheduled_report_task_id");
                    Onscheduled_report_task_idChanged();
                }
            }
        }
        private global::System.Int32 _scheduled_report_task_id;
        partial void Onscheduled_report_task_idChanging(global::System.Int32 value);
        partial void Onscheduled_report_task_idChanged();
    
        /// <summary>
        /// There are no comments for Property schedule_id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 schedule_id
        {
            get
            {
                return _schedule_id;
            }
            set
            {
                ReportPropertyChanging("schedule_id");
                // Foreign key to the schedule; it is kept in step with the navigation reference
                // when relationships are fixed up.
                _schedule_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("schedule_id");
            }
        }
        private global::System.Int32 _schedule_id;
    
        /// <summary>
        /// There are no comments for Property report_id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> report_id
        {
            get
            {
                return _report_id;
            }
            set
            {
                ReportPropertyChanging("report_id");
                _report_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("report_id");
            }
        }
        private Nullable<global::System.Int32> _report_id;
    
        /// <summary>
        /// There are no comments for Property report_name in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String report_name
        {
            get
            {
                return _report_name;
            }
            set
            {
                ReportPropertyChanging("report_name");
                _report_name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("report_name");
            }
        }
        private global::System.String _report_name;
    
        /// <summary>
        /// There are no comments for Property daterange in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> daterange
        {
            get
            {
                return _daterange;
            }
            set
            {
                ReportPropertyChanging("daterange");
                _daterange = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("daterange");
            }
        }
        private Nullable<global::System.Int32> _daterange;
    
        /// <summary>
        /// There are no comments for Property last_status_code in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 last_status_code
        {
            get
            {
                return _last_status_code;
            }
            set
            {
                ReportPropertyChanging("last_status_code");
                // Holds the cast value of ReportsExecutionEntity.StatusCode, so enum order is part
                // of the stored format.
                _last_status_code = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("last_status_code");
            }
        }
        private global::System.Int16 _last_status_code;
    
        /// <summary>
        /// There are no comments for Property last_error_code in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 last_error_code
        {
            get
            {
                return _last_error_code;
            }
            set
            {
                ReportPropertyChanging("last_error_code");
                // Holds the cast value of ReportsExecutionEntity.ErrorCode; new codes have to go
                // at the end of the enum or stored rows are misread.
                _last_error_code = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("last_error_code");
            }
        }
        private global::System.Int16 _last_error_code;
    
        /// <summary>
        /// There are no comments for Property last_attempted_time in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> last_attempted_time
        {
            get
            {
                return _last_attempted_time;
            }
            set
            {
                ReportPropertyChanging("last_attempted_time");
                _last_attempted_time = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("last_attempted_time");
            }
        }
        private Nullable<global::System.DateTime> _last_attempted_time;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// There are no comments for abmc_scheduled_report_schedule in the schema.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SRModel", "FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_schedule")]
        public abmc_scheduled_report_schedule abmc_scheduled_report_schedule
        {
            get
            {
                // Returns null when no schedule is loaded or related; accessing it may trigger a
                // lazy load.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<abmc_scheduled_report_schedule>("SRModel.FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_schedule").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<abmc_scheduled_report_schedule>("SRModel.FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_schedule").Value = value;
            }
        }
        /// <summary>
        /// There are no comments for abmc_scheduled_report_schedule in the schema.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<abmc_scheduled_report_schedule> abmc_scheduled_report_scheduleReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<abmc_scheduled_report_schedule>("SRModel.FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_schedule");
            }
            set
            {
                // A null reference object is ignored; assign the Value through the navigation
                // property to change the relation.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<abmc_scheduled_report_schedule>("SRModel.FK_abmc_scheduled_report_task_1_abmc_scheduled_report_schedule", "abmc_scheduled_report_schedule", value);
                }
            }
        }
        #endregion
    }

    #endregion
}
#pragma warning restore 1591
