/*
 * Declares a form nav bar events class that is constructed with a form ID.
 */
using QBFormNavBar.Commands;
using QBFormNavBar.ViewModel;

	class QBFormNavBarViewModelEvents
	{
		public QBFormNavBarViewModelEvents(int formID)
		{
		}
	};
