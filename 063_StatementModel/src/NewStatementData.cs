/*
 * Serializable settings for creating a statement from a template: basis, class filter, date range,
 * statement type, template file, location, name and unique name, plus a removed flag. The
 * parameterless constructor gives every field an empty or None default. The ClassFilter and
 * TemplateUniqueName setters replace null with an empty value. Equality compares only the unique
 * name.
 */
using System;
using Fsd.Common;
using Fsd.Common.QBAccess;

namespace StatementModel {
	[Serializable]
	public class NewStatementData : IEquatable<NewStatementData> {
		private Basis            _templateBasis;
		private FilterNamesCollection _templateClassFilter;
		private DateRange        _templateDateRange;
		private string           _templateFileName;
		private string           _templateLocation;
		private string           _templateName;
		private StatementTypes   _templateStatementType;
		private string           _templateUniqueName;
		private bool             _wasRemoved;

		#region Public Properties

		public Basis Basis {
			get { return _templateBasis; }
			set { _templateBasis = value; }
		}

		public FilterNamesCollection ClassFilter {
			get { return _templateClassFilter; }
			// A null value becomes a new empty FilterNamesCollection, so the field is never set to
			// null through this property.
			set { _templateClassFilter = (value != null) ? value : new FilterNamesCollection(); }
		}

		public DateRange DateRange {
			get { return _templateDateRange; }
			set { _templateDateRange = value; }
		}

		public StatementTypes StatementType {
			get { return _templateStatementType; }
			set { _templateStatementType = value; }
		}

		public string TemplateFileName {
			get { return _templateFileName; }
			set { _templateFileName = value; }
		}

		public string TemplateLocation {
			get { return _templateLocation; }
			set { _templateLocation = value; }
		}

		public string TemplateName {
			get { return _templateName; }
			set { _templateName = value; }
		}

		public string TemplateUniqueName {
			get { return _templateUniqueName; }
			// A null value becomes String.Empty, so Equals compares two strings; the other string
			// setters store null as given.
			set { _templateUniqueName = (value != null) ? value : String.Empty; }
		}

		public bool WasRemoved {
			get { return _wasRemoved; }
			set { _wasRemoved = value; }
		}
		#endregion

		#region Constructors and Cleanup

		// Parameterless constructor needed for serialization
		public NewStatementData() {
			_templateName = String.Empty;
			_templateStatementType = StatementTypes.None;
			_templateDateRange = new DateRange();
			_templateBasis = Basis.None;
			_templateClassFilter = new FilterNamesCollection();
			_templateFileName = String.Empty;
			_templateLocation = String.Empty;
			_templateUniqueName = String.Empty;

			_wasRemoved = false;
		}

		/// <summary>
		/// Fields are assigned directly with no cloning; a null data throws NullReferenceException
		/// on the first field read.
		/// </summary>
		public NewStatementData(NewStatementData data) {
			_templateBasis = data._templateBasis;
			_templateClassFilter = data._templateClassFilter;
			_templateDateRange = data._templateDateRange;
			_templateFileName = data._templateFileName;
			_templateLocation = data._templateLocation;
			_templateName = data._templateName;
			_templateStatementType = data._templateStatementType;
			_templateUniqueName = data._templateUniqueName;
			_wasRemoved = data._wasRemoved;
		}
			#endregion

			#region IEquatable<NewStatementData> Methods
		/// <summary>
		/// Since multiple templates could be the same, this uses the unique name as the primary key
		/// </summary>
		public bool Equals(NewStatementData other) {
			// ReferenceEquals is used so the null check does not depend on any == operator.
			if(Object.ReferenceEquals(other, null)) {
				return false;
			}

			if(Object.ReferenceEquals(other, this)) {
				return true;
			}

			// string.Equals here is ordinal and case-sensitive, so the unique names "Abc" and
			// "abc" differ, and two templates with the same display name but different unique
			// names are not equal.
			return string.Equals(this._templateUniqueName, other._templateUniqueName);
		}
		#endregion
	}
}
