/*
 * Caches the proactive configuration read from the alert reader on first request.
 * RefreshConfiguration asks the reader to refresh but leaves the cached reference in place, so
 * GetConfigurationInstance keeps returning the first object.
 */
using QBProActiveView.AlertTemplates;

class QBProActiveConfigurationHolder
{
	private static QBProactive qbProActive = null;

	public static QBProactive GetConfigurationInstance()
	{
		if(qbProActive == null)
		{
			qbProActive = AlertReaderFactory.GetAlertReader().GetProActiveConfiguration();
		}
		return qbProActive;
	}

	public static void RefreshConfiguration()
	{
		AlertReaderFactory.GetAlertReader().RefreshConfiguration();
	}
};
