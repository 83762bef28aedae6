/*
 * Tests NewRuleRepository's option lists and payee list, and ProxyQBOLB saving, editing and
 * deleting rules. Each test works in a fresh HostIni data folder, writing OLB/GetQBNames.xml as
 * the host's name list and reading OLB/Aliases.xml, HostCalls.log and HostPrefs.ini back. Names
 * builds the name-list XML and Packet builds a one-rule packet. StoredRules deserializes the
 * stored rules with the same XmlParser the packets come from. NewRuleRepository.Instance is shared
 * by every test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ManagedCommon.Utils;
using OLB_Alias;
using OLB_AliasesMgmt.WPF.Model;
using OLB_AliasesMgmt.WPF.Model.Generated;
using Tests.HostStandIns;
using Xunit;

namespace Tests.OLBAliasesMgmt
{
    // The rules screens' non-WPF part (the rule models hold WPF list views, which Mono cannot load): the
    // repository's options and payee list, and the rules going to the host through ProxyQBOLB, against the
    // QBONLI32.DLL stand-in keeping the host's lists and rules under the data folder of a fresh settings file.
    public class RuleRepositoryTests
    {
        /// <summary>
        /// The OLB folder is created up front, since the name list is written into it before any
        /// call.
        /// </summary>
        private static HostIni Host()
        {
            HostIni host = new HostIni();
            Directory.CreateDirectory(host.Path_("OLB"));
            return host;
        }

        /// <summary>
        /// Each argument is "LongName|Type", and the short Name is the last ':' segment:
        /// "A:B|Customer:Job" gives LongName A:B, Name B, Type Customer:Job.
        /// </summary>
        private static string Names(params string[] longNameAndType)
        {
            string rows = string.Concat(longNameAndType.Select(n => n.Split('|')).Select(p =>
                "<QBNames><LongName>" + p[0] + "</LongName><Name>" + p[0].Split(':').Last() + "</Name><Type>" + p[1] + "</Type></QBNames>"));
            return "<OLBWorkflowDataType><ListOfQBNames>" + rows + "</ListOfQBNames></OLBWorkflowDataType>";
        }

        // The packet RuleModel.GetUpdatedXmlObject sends: one rule, the declaration removed.
        private static string Packet(string id, string name, string contains, string payee)
        {
            // One rule with one Description CONTAINS condition followed by a null entry, and one
            // Rename action.
            TxnMappingRules rules = new TxnMappingRules
            {
                Items = new[]
                {
                    new TxnMappingRulesTxnMappingRule
                    {
                        Id = id, RuleName = name,
                        Conditions = new[] { new TxnMappingRulesTxnMappingRuleCondition { type = "Description", operation = "CONTAINS", value = contains, NextLogicalOperator = "OR" }, null },
                        Actions = new[] { new TxnMappingRulesTxnMappingRuleAction { type = "Rename", value = payee } }
                    }
                }
            };
            // Removes the XML declaration; the Replace only matches this exact declaration text.
            return XmlParser.GetXmlPacket(rules).Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "");
        }

        /// <summary>
        /// Items is null when no rules are stored, so an empty array stands for none.
        /// </summary>
        private static TxnMappingRulesTxnMappingRule[] StoredRules(HostIni host)
        {
            return XmlParser.GetXmlDeserializedObject<TxnMappingRules>(File.ReadAllText(host.Path_("OLB/Aliases.xml"))).Items
                   ?? new TxnMappingRulesTxnMappingRule[0];
        }

        [Fact]
        public void RuleOptions_ComeFromTheResources_OnlyRenameAndCategorizeOffered()
        {
            // Fills the option lists read below.
            NewRuleRepository.Instance.PopulateStaticLists();

            Assert.Equal(new[] { "CONTAINS", "STARTS WITH", "ENDS WITH", "DOES NOT CONTAIN", "MATCHES EXACTLY" },
                NewRuleRepository.Instance.DescriptionRuleOptions.Select(o => o.DescriptionRuleOptionName));
            // a rename action takes the first option, a categorize action the second
            Assert.Equal(new[] { "1 Rename", "2 Categorize" }, NewRuleRepository.Instance.ActionOptions.Select(o => o.Id + " " + o.ActionOptionName));
        }

        [Fact]
        public void PayeePicker_NamesFromTheHost_AddNewFirst_FilteredToNameTypes()
        {
            using (HostIni host = Host())
            {
                File.WriteAllText(host.Path_("OLB/GetQBNames.xml"),
                    Names("Acme Supply|Vendor", "Bob Lee|Employee", "Cara:Kitchen|Customer:Job", "Misc|Other Name", "Checking|Bank"));

                // The payee source list comes from the refresh; the filtered view comes back
                // through the ref argument.
                NewRuleRepository.Instance.RefreshPayeeList();
                DataView filtered = null;
                NewRuleRepository.Instance.GetQBNames(ref filtered);

                // The source list starts with the AddNew row, then every host name in file order,
                // including the Bank one.
                Assert.Equal(new[] { "AddNew", "Vendor", "Employee", "Customer:Job", "Other Name", "Bank" },
                    NewRuleRepository.Instance.PayeeSourceList.Cast<DataRowView>().Select(r => (string)r["Type"]));
                // The filtered view keeps the AddNew row, with an empty LongName, and only the
                // name types; the Bank row is left out.
                Assert.Equal(new[] { "", "Acme Supply", "Bob Lee", "Cara:Kitchen", "Misc" },
                    filtered.Cast<DataRowView>().Select(r => (string)r["LongName"]));
            }
        }

        [Fact]
        public void PayeePicker_NameWithCharacterXmlRefuses_NamesSentForValidation_NoList()
        {
            using (HostIni host = Host())
            {
                File.WriteAllText(host.Path_("OLB/GetQBNames.xml"), Names("Acme\u0001 Supply|Vendor", "Bob Lee|Employee"));

                DataView filtered = null;
                // Returns null and leaves the view null instead of a partial list.
                Assert.Null(NewRuleRepository.Instance.GetQBNames(ref filtered));

                Assert.Null(filtered);
                // The names go to the host for validation as "::"-separated entries; the expected
                // first entry has no control character.
                Assert.Contains(File.ReadAllLines(host.Path_("HostCalls.log")), l => l.EndsWith("QBOLBWorkflow_ExecuteCmd ValidateQBNames ::Acme Supply::Bob Lee"));
            }
        }

        [Fact]
        public void PayeePicker_AddNew_QBAddNewRequestSent_NewNameInTheList()
        {
            using (HostIni host = Host())
            {
                File.WriteAllText(host.Path_("OLB/GetQBNames.xml"), Names("Acme Supply|Vendor"));
                // the request the pickers build (ComboHost / AccountComboboxQB GenerateAddNewXML)
                AddNewQBEdListItemXMLTags t = new AddNewQBEdListItemXMLTags();
                // Parent name, view type Any, an empty default view and the user's text with its
                // ampersand escaped, wrapped in header and footer tags.
                string request = t.GetRootTag() + t.GetHeaderTag() + t.GetBeginParentNameTag() + "Cara" + t.GetEndParentNameTag()
                    + t.GetBeginViewTypeTag() + "Any" + t.GetEndViewTypeTag() + t.GetBeginDefaultViewTag() + t.GetEndDefaultViewTag()
                    + t.GetBeginUserInputTag() + "Kitchen &amp; Bath" + t.GetEndUserInputTag() + t.GetFooterTag() + t.GetEndRootTag();

                // m_nSize is the request's length in characters.
                stXML data = new stXML { m_strData = request, m_nSize = (uint)request.Length };
                // 0 is success; the host writes the new name back into data, which is passed by
                // ref.
                Assert.Equal(0, QBONLI32.QBOLBWorkflow_ExecuteCmd("RunQBAddNewQBName", ref data));
                // Refreshed after the add, so the new name is in the source list.
                NewRuleRepository.Instance.RefreshPayeeList();

                // The new full name is parent:text, with the entity decoded.
                Assert.Equal("Cara:Kitchen & Bath", data.m_strData);
                Assert.Equal(new[] { "", "Acme Supply", "Cara:Kitchen & Bath" },
                    NewRuleRepository.Instance.PayeeSourceList.Cast<DataRowView>().Select(r => (string)r["LongName"]));
            }
        }

        [Fact]
        public void SavedRule_IsThereWhenReadBack_EditedThenDeleted()
        {
            using (HostIni host = Host())
            {
                ProxyQBOLB proxy = new ProxyQBOLB();
                // The replace-tag id asks the host to assign one: the two saves get ids 1 and 2 in
                // save order.
                Assert.True(proxy.SaveAliases(Packet("ABM_ALIAS_ID_REPLACE_TAG", "Coffee", "STARBUCKS", "Starbucks")));
                Assert.True(proxy.SaveAliases(Packet("ABM_ALIAS_ID_REPLACE_TAG", "Books", "AMZN", "Amazon")));

                TxnMappingRulesTxnMappingRule[] rules = StoredRules(host);
                Assert.Equal(new[] { "1 Coffee", "2 Books" }, rules.Select(r => r.Id + " " + r.RuleName));
                Assert.Equal("Description CONTAINS STARBUCKS OR", string.Join(" ", rules[0].Conditions.Select(c => c.type + " " + c.operation + " " + c.value + " " + c.NextLogicalOperator)));
                Assert.Equal("Rename Starbucks", string.Join(" ", rules[0].Actions.Select(a => a.type + " " + a.value)));

                // An edit by id 1 replaces both the name and the condition value.
                Assert.True(proxy.EditSaveAlias(Packet("1", "Coffee shops", "COFFEE", "Starbucks")));
                Assert.True(proxy.DeleteAlias(Packet("2", "Books", "AMZN", "Amazon")));

                rules = StoredRules(host);
                Assert.Equal(new[] { "1 Coffee shops COFFEE" }, rules.Select(r => r.Id + " " + r.RuleName + " " + r.Conditions[0].value));
                // a rule the host no longer has: refused, with the host's reason
                Assert.False(proxy.DeleteAlias(Packet("2", "Books", "AMZN", "Amazon")));
                Assert.Equal("No such rule.", proxy.GetLastError());
            }
        }

        [Fact]
        public void SuggestedRules_AppliedWithDelta_DontAskStoredInThePreferences()
        {
            using (HostIni host = Host())
            {
                ProxyQBOLB proxy = new ProxyQBOLB();
                // A rule with an empty name is still stored, with id 1.
                Assert.True(proxy.SaveAliasesAndApplyDelta(Packet("ABM_ALIAS_ID_REPLACE_TAG", "", "SHELL OIL", "Shell")));
                // 0 is written to HostPrefs.ini as OLBAskBeforeCreating=0.
                proxy.SetAskBeforeCreatingPref(0);

                Assert.Equal("1 SHELL OIL", StoredRules(host).Select(r => r.Id + " " + r.Conditions[0].value).Single());
                Assert.Contains("OLBAskBeforeCreating=0", File.ReadAllLines(host.Path_("HostPrefs.ini")));
            }
        }
    }
}
