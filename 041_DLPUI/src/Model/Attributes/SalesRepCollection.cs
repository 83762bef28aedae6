/*
 * Wraps a list of SalesRep objects that starts empty rather than null.
 */
using System.Collections.Generic;
namespace DLP.UI.Model.Attributes
{
	public class SalesRepCollection
	{
		public List<SalesRep> SalesReps = new List<SalesRep>();
	}
}
