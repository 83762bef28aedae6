/*
 * Carries one customer, vendor or employee record as a set of settable properties. Each property
 * is backed by a private field, with no checks or logic, and an open dictionary holds any extra
 * values.
 */
using DLP.UI.Model.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DLP.UI.Model
{
    public class Entity
    {
        /// <summary>
        /// Members take the default values 0, 1 and 2, while GroupModel.QBDomainType gives the same
        /// names 1, 2 and 3, so converting between the two through int shifts each name by one:
        /// CUSTOMER is 0 here, and 0 is not a named member there.
        /// </summary>
        public enum QBDomainType
        {
            CUSTOMER,
            VENDOR,
            EMPLOYEE
        }
        
        private int recNum;
        private string name;
        private QBDomainType qbDomain;
        private string status;
        private double overDueBalance;
        private string country;
        private bool isSelected;
        private string terms;
        private double avgDaysToPay;
        private string years;
        private string employmentType;
        private string mainPhone;
        private string payFrequency;
        private string hireDate;
        /// <summary>
        /// Stored as a long next to the hireDate string; a long orders by number, whereas a string
        /// orders character by character.
        /// </summary>
        private long sortByHireDate;
        private string employmentHours;
        private string supervisor;
        private EntityType entityType;

        public int RecNum
        {
            get
            {
                return recNum;
            }

            set
            {
                recNum = value;
            }
        }

        public string Name { get => name; set => name = value; }
        public Entity.QBDomainType QBDomain { get => qbDomain; set => qbDomain = value; }
        public string Status { get => status; set => status = value; }
        public double OverDueBalance { get => overDueBalance; set => overDueBalance = value; }
        public string Country { get => country; set => country = value; }
        public bool IsSelected { get => isSelected; set => isSelected = value; }
        public string Terms { get => terms; set => terms = value; }
        public double AvgDaysToPay { get => avgDaysToPay; set => avgDaysToPay = value; }
        public string Years { get => years; set => years = value; }
        public string EmploymentType { get => employmentType; set => employmentType = value; }
        public string MainPhone { get => mainPhone; set => mainPhone = value; }
        public string PayFrequency { get => payFrequency; set => payFrequency = value; }
        public string HireDate { get => hireDate; set => hireDate = value; }
        public long SortByHireDate { get => sortByHireDate; set => sortByHireDate = value; }
        public string EmploymentHours { get => employmentHours; set => employmentHours = value; }
        public string Supervisor { get => supervisor; set => supervisor = value; }
        public EntityType EntityType { get => entityType; set => entityType = value; }
        /// <summary>
        /// Each Entity gets its own empty dictionary from the initializer below; placing the field
        /// after the property makes no difference, because initializers run when the object is
        /// constructed.
        /// </summary>
        public IDictionary<string, object> CustomObject { get => customObject; set => customObject = value; }
        private IDictionary<string, Object> customObject = new Dictionary<string, Object>();
    }
}
