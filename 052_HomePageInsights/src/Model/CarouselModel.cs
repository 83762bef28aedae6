/*
 * Turns a stored carousel preference, a string of "key=value" pairs separated by semicolons, into
 * the set of insights widgets to show, and filters query items to match it. ValidatePrefs reduces
 * any stored string to the known widget keys with value "1". GetNumberOfCarouselControlsFromDb may
 * first overwrite the preference from ini flags, or write a default when nothing valid is stored,
 * and returns how many widgets are enabled. FilterQueryListOnFirstRun returns only the queries of
 * the first enabled widget plus the expense donut, and leaves the remaining widgets in the static
 * CustomizeDictionaryForSecondRun. Both filter methods rebuild the static CarouselShowList of
 * widget indices, and each method reads the preference through QBProxy on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ManagedCommon.Utils.Tracing;
using HomePageInsights.DataAccess;
using HomePageInsights.Utils;

namespace HomePageInsights.Model
{
    public class CarouselModel
    {
        /// <summary>
        /// Keeps a key only when it is one of seven widget ids, and resets its value to "1"
        /// whatever it was. For example, "PAndL=0;Foo=1;TopCustomers=1" gives a string holding
        /// PAndL=1 and TopCustomers=1. Empty input gives an empty string, and on any exception the
        /// empty string is returned as well, so the result is never null.
        /// </summary>
        public static string ValidatePrefs(string prefs)
        {
            string m_CarouselPreference = string.Empty;
            try
            {
                // A part without '=' makes split[1] throw, and a repeated key makes ToDictionary
                // throw; both land in the catch and yield an empty string. A null prefs also
                // throws here, which is why callers check for null first.
                Dictionary<string, string> d = prefs.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(part => part.Split('='))
                    .ToDictionary(split => split[0], split => split[1]);

                // The output is rebuilt from scratch, so unknown keys such as ExpenseTracker or
                // IncomeTracker are dropped, and the later parses in this class never see a
                // malformed part or a duplicate key.
                Dictionary<string, string> dn = new Dictionary<string, string>();

                // Only the presence of a key counts; its stored value is ignored.
                if (d.ContainsKey(InsightsWidgetId.PAndL.ToString()))
                {
                    dn.Add(InsightsWidgetId.PAndL.ToString(), "1");
                }
                if (d.ContainsKey(InsightsWidgetId.PYIncome.ToString()))
                {
                    dn.Add(InsightsWidgetId.PYIncome.ToString(), "1");
                }
                if (d.ContainsKey(InsightsWidgetId.TopCustomers.ToString()))
                {
                    dn.Add(InsightsWidgetId.TopCustomers.ToString(), "1");
                }
                if (d.ContainsKey(InsightsWidgetId.IETrend.ToString()))
                {
                    dn.Add(InsightsWidgetId.IETrend.ToString(), "1");
                }
                if (d.ContainsKey(InsightsWidgetId.BusinessGrowth.ToString()))
                {
                    dn.Add(InsightsWidgetId.BusinessGrowth.ToString(), "1");
                }
                if (d.ContainsKey(InsightsWidgetId.NetProfitMargin.ToString()))
                {
                    dn.Add(InsightsWidgetId.NetProfitMargin.ToString(), "1");
                }
                if (d.ContainsKey(InsightsWidgetId.PYExpenseComparison.ToString()))
                {
                    dn.Add(InsightsWidgetId.PYExpenseComparison.ToString(), "1");
                }

                // Written back in the same "key=value;" form, so the other methods can parse the
                // result with the same Split and ToDictionary chain.
                m_CarouselPreference = string.Join(";", dn.Select(x => x.Key + "=" + x.Value).ToArray());

                d.Clear();
                dn.Clear();
            }
            catch (Exception e)
            {
                // Logs only; the method still returns, giving the caller an empty preference.
                TraceMessage.Error("CarouselModel::ValidatePrefs Exception: " + e);
            }

            return m_CarouselPreference;
        }

        /// <summary>
        /// Returns the number of enabled widgets after the stored preference has been normalised,
        /// and writes to the user preferences as a side effect. The result is 5 when the default is
        /// used and 1 to 7 otherwise.
        /// </summary>
        public static int GetNumberOfCarouselControlsFromDb()
        {
            string m_CarouselPreference;
            Dictionary<string, string> customizeDictionary;

            // When this ini flag is set, the stored user preference is overwritten on every call,
            // so user choices do not survive while it is on.
            if (QBProxy.ReadIniFile("PREFFROMINI"))
            {
                Dictionary<string, string> iniDictionary = new Dictionary<string, string>()
                {
                    {InsightsWidgetId.PAndL.ToString(),"1" },
                    {InsightsWidgetId.PYIncome.ToString(),"1" },
                    {InsightsWidgetId.TopCustomers.ToString(),"1" },
                };
                // Example: with ENABLEBG set and ENABLENPM unset, four entries are written here
                // and the method returns 4.
                if (QBProxy.ReadIniFile("ENABLEBG"))
                {
                    iniDictionary.Add(InsightsWidgetId.BusinessGrowth.ToString(), "1");
                }
                if (QBProxy.ReadIniFile("ENABLENPM"))
                {
                    iniDictionary.Add(InsightsWidgetId.NetProfitMargin.ToString(), "1");
                }
                string iniString = string.Join(";", iniDictionary.Select(x => x.Key + "=" + x.Value).ToArray());
                QBProxy.WriteUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom, iniString);
            }

            // Read back even right after the ini write, so both paths go through the same
            // validation.
            m_CarouselPreference = QBProxy.ReadUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom);

            if (m_CarouselPreference != null)
            {
                m_CarouselPreference = ValidatePrefs(m_CarouselPreference);
            }

            // Empty covers a missing preference, a string with no known keys, and a string
            // ValidatePrefs could not parse.
            if (!string.IsNullOrEmpty(m_CarouselPreference))
            {
                customizeDictionary = m_CarouselPreference
                .Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split('='))
                .ToDictionary(split => split[0], split => split[1]);
            }
            else
            {
                // Fallback of five widgets; IETrend and PYExpenseComparison are not part of it.
                customizeDictionary = new Dictionary<string, string>()
                {
                    {InsightsWidgetId.PAndL.ToString(),"1" },
                    {InsightsWidgetId.PYIncome.ToString(),"1" },
                    {InsightsWidgetId.TopCustomers.ToString(),"1" },
                    {InsightsWidgetId.BusinessGrowth.ToString(),"1" },
                    {InsightsWidgetId.NetProfitMargin.ToString(),"1" },
                };

                m_CarouselPreference = string.Join(";", customizeDictionary.Select(x => x.Key + "=" + x.Value).ToArray());
                // Persisting the default replaces an empty or unusable stored value, so later
                // reads in the filter methods see these five widgets.
                QBProxy.WriteUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom, m_CarouselPreference);
            }
            // Counts entries, not values, since every value here is "1".
            return customizeDictionary.Count;
        }
        /// <summary>
        /// Filled by FilterQueryListOnFirstRun with the enabled widgets it did not return, plus an
        /// IncomeTracker entry. It is replaced on each call to that method.
        /// </summary>
        public static Dictionary<string, string> CustomizeDictionaryForSecondRun = new Dictionary<string, string>();
        /// <summary>
        /// Holds widget indices still to show: 0 PAndL, 1 PYIncome, 2 TopCustomers, 3 IETrend, 4
        /// BusinessGrowth, 5 NetProfitMargin, 6 PYExpenseComparison. Both filter methods reset it
        /// to 0 through NumberOfControls-1 and remove disabled ones.
        /// </summary>
        public static List<int> CarouselShowList = new List<int>();
        /// <summary>
        /// Builds a new list instead of changing retQueryListTemp. Example: with prefs
        /// "TopCustomers=1;BusinessGrowth=1", it returns the top-customer and expense-donut items
        /// and leaves BusinessGrowth and IncomeTracker in CustomizeDictionaryForSecondRun.
        /// </summary>
        public static List<QueryItem> FilterQueryListOnFirstRun(List<QueryItem> retQueryListTemp)
        {
            List<QueryItem> retQueryList = new List<QueryItem>();

            try
            {
                // A null read skips the whole block and returns an empty list, without touching
                // CarouselShowList or the static dictionary.
                string m_CarouselPreference = QBProxy.ReadUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom);
                if (m_CarouselPreference != null)
                {
                    m_CarouselPreference = ValidatePrefs(m_CarouselPreference);
                }
                // ValidatePrefs never returns null, so once the read was non-null this block
                // always runs, with an empty dictionary if nothing valid was stored.
                if (m_CarouselPreference != null)
                {
                    
                    CustomizeDictionaryForSecondRun = m_CarouselPreference
                    .Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(part => part.Split('='))
                    .ToDictionary(split => split[0], split => split[1]);

                    // An index stays only when its widget is enabled or when retQueryListTemp has
                    // no query view for that widget.
                    CarouselShowList.Clear();
                    for (int i = 0; i < StaticConstants.NumberOfControls; i++)
                    {
                        CarouselShowList.Add(i);
                    }

                    // Unlike FilterQueryListOnCustomization, this loop only updates
                    // CarouselShowList and leaves retQueryListTemp unchanged.
                    foreach (var queryItem in retQueryListTemp.ToArray())
                    {
                        switch (queryItem.QueryView)
                        {
                            case InsightsQueryView.InsightsPnLStoredProc:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.PAndL.ToString(), out string valuePnl))
                                {
                                    // List.Remove takes the value, not a position, so removing an
                                    // index that is already gone does nothing; the two PYIncome
                                    // views below both remove 1 safely.
                                    CarouselShowList.Remove(0);
                                }
                                break;
                            case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.BusinessGrowth.ToString(), out string valueBg))
                                {
                                    CarouselShowList.Remove(4);
                                }
                                break;
                            case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.NetProfitMargin.ToString(), out string valueNpm))
                                {
                                    CarouselShowList.Remove(5);
                                }
                                break;
                            case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                            case InsightsQueryView.InsightsPYIncomeFilter:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.PYIncome.ToString(),out string valuePYi))
                                {
                                    CarouselShowList.Remove(1);
                                }
                                break;
                            case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                            case InsightsQueryView.InsightsPYExpenseFilter:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.PYExpenseComparison.ToString(), out string valuePYe))
                                {
                                    CarouselShowList.Remove(6);
                                }
                                break;
                            case InsightsQueryView.InsightsTopCustomerStoredProc:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.TopCustomers.ToString(), out string valueTc))
                                {
                                    CarouselShowList.Remove(2);
                                }
                                break;
                            case InsightsQueryView.InsightsIncomeExpenseStoredProc:
                                if (!CustomizeDictionaryForSecondRun.TryGetValue(InsightsWidgetId.IETrend.ToString(), out string valueIet))
                                {
                                    CarouselShowList.Remove(3);
                                }
                                break;
                        }
                    }

                    // Only the first enabled widget in this order is returned now: PAndL,
                    // PYIncome, TopCustomers, IETrend, BusinessGrowth, NetProfitMargin,
                    // PYExpenseComparison. Its key is removed so that the dictionary lists only
                    // what is left for the second run.
                    if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.PAndL.ToString()))
                    {
                        // If retQueryListTemp has no matching item, Find returns null and that
                        // null is added to the result.
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsPnLStoredProc));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.PAndL.ToString());
                    }
                    else if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.PYIncome.ToString()))
                    {
                        // PYIncome, and PYExpenseComparison further down, each take two query
                        // items, the compare procedure and its filter.
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsPYIncomeCompareStoredProc));
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsPYIncomeFilter));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.PYIncome.ToString());
                    }
                    else if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.TopCustomers.ToString()))
                    {
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsTopCustomerStoredProc));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.TopCustomers.ToString());
                    }
                    else if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.IETrend.ToString()))
                    {
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsIncomeExpenseStoredProc));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.IETrend.ToString());
                    }
                    else if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.BusinessGrowth.ToString()))
                    {
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.BusinessGrowth.ToString());
                    }
                    else if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.NetProfitMargin.ToString()))
                    {
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.NetProfitMargin.ToString());
                    }
                    else if (CustomizeDictionaryForSecondRun.Keys.Contains(InsightsWidgetId.PYExpenseComparison.ToString()))
                    {
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsPYExpenseComparisonStoredProc));
                        retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsPYExpenseFilter));
                        CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.PYExpenseComparison.ToString());
                    }
                    // The expense donut is added on every successful run, even when no widget is
                    // enabled.
                    retQueryList.Add(retQueryListTemp.Find(x => x.QueryView == InsightsQueryView.InsightsExpenseDonutStoredProc));
                    // ValidatePrefs never keeps this key, so the Remove normally finds nothing and
                    // returns false without throwing.
                    CustomizeDictionaryForSecondRun.Remove(InsightsWidgetId.ExpenseTracker.ToString());
                    // Cannot collide, because the dictionary was just rebuilt from validated keys,
                    // which never include IncomeTracker; it is the only entry whose value is not
                    // "1".
                    CustomizeDictionaryForSecondRun.Add(InsightsWidgetId.IncomeTracker.ToString(), InsightsWidgetId.IncomeTracker.ToString());
                }
            }
            catch (Exception e)
            {
                // Any items added before the failure are discarded, so the caller gets an empty
                // list.
                retQueryList = new List<QueryItem>();
                TraceMessage.Error("CarouselModel::FilterQueryListOnCustomization - Exception in FilterQueryListOnCustomization: " + e);
            }

            // Runs after the try/catch, so the flag is cleared on success and on failure alike.
            InsightsRepository.Instance.DoAnimateDonot = false;

            return retQueryList;
        }

        /// <summary>
        /// Changes the caller's list in place and returns nothing. It removes the queries of
        /// disabled widgets and leaves query views outside the switch, such as the expense donut,
        /// untouched. Unlike the first-run method, it does not change
        /// CustomizeDictionaryForSecondRun.
        /// </summary>
        public static void FilterQueryListOnCustomization(List<QueryItem> retQueryList)
        {
            try
            {
                string m_CarouselPreference = QBProxy.ReadUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom);

                if (m_CarouselPreference != null)
                {
                    m_CarouselPreference = ValidatePrefs(m_CarouselPreference);
                }

                if (m_CarouselPreference != null)
                {
                    // Parsed into a local dictionary, so the static second-run state is not
                    // affected.
                    Dictionary<string, string> customizeDictionary = m_CarouselPreference
                    .Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(part => part.Split('='))
                    .ToDictionary(split => split[0], split => split[1]);

                    // Rebuilt the same way as in FilterQueryListOnFirstRun, so whichever filter
                    // ran last decides CarouselShowList.
                    CarouselShowList.Clear();
                    for(int i = 0; i < StaticConstants.NumberOfControls; i++)
                    {
                        CarouselShowList.Add(i);
                    }

                    // Loops over a copy because the body removes items from retQueryList, and
                    // changing a List while enumerating it throws InvalidOperationException.
                    foreach (var queryItem in retQueryList.ToArray())
                    {
                        switch (queryItem.QueryView)
                        {
                            case InsightsQueryView.InsightsPnLStoredProc:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.PAndL.ToString(), out string valuePnl))
                                {
                                    // If an exception is raised later, items already removed stay
                                    // removed, because the catch only logs.
                                    retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(0);
                                }
                                break;
                            case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.BusinessGrowth.ToString(), out string valueBg))
                                {
                                    retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(4);
                                }
                                break;
                            case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.NetProfitMargin.ToString(), out string valueNpm))
                                {
                                    retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(5);
                                }
                                break;
                            case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                            // Both PYIncome views check the same key, so either both are removed
                            // or both are kept.
                            case InsightsQueryView.InsightsPYIncomeFilter:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.PYIncome.ToString(), out string valuePYi))
                                {
                                    retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(1);
                                }
                                break;
                            case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                            case InsightsQueryView.InsightsPYExpenseFilter:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.PYExpenseComparison.ToString(), out string valuePYe))
                                {
                                    retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(6);
                                }
                                break;
                            case InsightsQueryView.InsightsTopCustomerStoredProc:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.TopCustomers.ToString(), out string valueTc))
                                {
                                    retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(2);
                                }
                                break;
                            case InsightsQueryView.InsightsIncomeExpenseStoredProc:
                                if (!customizeDictionary.TryGetValue(InsightsWidgetId.IETrend.ToString(), out string valueIet))
                                { retQueryList.Remove(queryItem);
                                    CarouselShowList.Remove(3);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("CarouselModel::FilterQueryListOnCustomization - Exception in FilterQueryListOnCustomization: " + e);
            }
        }
    }
}
