/*
 * Decides from an XML availability file whether a form may be printed yet. GetPlannedPrintDate
 * reloads the file on each call, finds the first form element whose formid matches and reports one
 * of four statuses; IsFormReadyToPrint turns that status into a boolean.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.FormAvailability
{
    public class FormSetAvailabilityData
    {
        private static readonly ILogWrapper _Logger = new LogWrapper(typeof(FormSetAvailabilityData).FullName);

        private string _FormSetFilePath;

        internal enum PlannedPrintDateStatus
        {
            FormIdNotFound = 0,
            InvalidDateFormat = 1,
            PlannedPrintDateUndefined = 2,
            FoundPlannedPrintDate = 3
        }
        public FormSetAvailabilityData(string formSetAvailabilityFilePath)
        {
            _Logger.Info(formSetAvailabilityFilePath);
            _FormSetFilePath = formSetAvailabilityFilePath;
        }

        internal PlannedPrintDateStatus GetPlannedPrintDate(string formId, out DateTime? plannedPrintDate)
        {
            _Logger.Info(formId);
            plannedPrintDate = null;

            // A missing file is reported as FormIdNotFound, which IsFormReadyToPrint treats as
            // ready.
            if (!File.Exists(_FormSetFilePath))
            {
                return PlannedPrintDateStatus.FormIdNotFound;
            }

            XElement formSetAvailability = XElement.Load(_FormSetFilePath);
            // Matching is an exact, case-sensitive string comparison, and only the first match
            // counts.
            var matchingElement = formSetAvailability?.Descendants("form")
                .FirstOrDefault(f => f.Attribute("formid").Value == formId);

            if (matchingElement is null)
            {
                return PlannedPrintDateStatus.FormIdNotFound;
            }

            if (matchingElement.Attribute("plannedprintdate") is null)
            {
                return PlannedPrintDateStatus.PlannedPrintDateUndefined;
            }
            else if (!DateTime.TryParse(matchingElement.Attribute("plannedprintdate").Value, out DateTime parsedDateTime))
            {
                return PlannedPrintDateStatus.InvalidDateFormat;
            }
            else
            {
                plannedPrintDate = parsedDateTime;
                return PlannedPrintDateStatus.FoundPlannedPrintDate;
            }
        }

        public bool IsFormReadyToPrint(string formId)
        {
            try
            {
                _Logger.Info(formId);
                // Every status except a found date counts as ready; a found date is ready once
                // local time reaches it, so a date set for noon tomorrow returns false until then.
                return GetPlannedPrintDate(formId, out DateTime? plannedPrintDate) switch
                {
                    PlannedPrintDateStatus.FoundPlannedPrintDate => (DateTime.Compare(DateTime.Now, plannedPrintDate.Value) >= 0),
                    _ => true
                };
            }
            catch(Exception ex)
            {
                // Any failure, such as unreadable XML, yields false.
                _Logger.Error(ex.Message, ex);
                return false;
            }
        }
    }
}
