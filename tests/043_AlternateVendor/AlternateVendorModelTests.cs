/*
 * Tests the alternate-vendor model against files written into a fresh host settings folder. Host
 * writes a vendor list and a vendor-item table. GetData then merges the two for one item and its
 * preferred vendor, GetUpdatedData returns the rows whose state has changed, and SaveDataBacktoDB
 * writes them back. The alternate count comes from the manager singleton, so each test reads it
 * right after the load or change it checks. The rules pinned here are that the preferred vendor
 * comes first and is read-only, that an item may have at most four alternates, and that the
 * convertors round-trip rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AlternateVendor;
using AlternateVendor.Convertor;
using AlternateVendor.Entity;
using AlternateVendor.Model;
using Tests.HostStandIns;
using Xunit;

namespace Tests.AlternateVendorPart
{
    // The model over the part's own host proxy (FeaturesBridge.DLL stand-in): the host's vendor list and its
    // vendor-item table are files under the data folder of a fresh host settings file.
    public class AlternateVendorModelTests
    {
        /// <summary>
        /// The caller disposes the returned HostIni through using. Stored rows are joined with
        /// "\n", so the table holds one JSON object per line, and with no rows the table file is
        /// empty.
        /// </summary>
        private static HostIni Host(string vendors, params string[] storedRows)
        {
            HostIni host = new HostIni();
            Directory.CreateDirectory(host.Path_("AlternateVendor"));
            File.WriteAllText(host.Path_("AlternateVendor/Vendors.json"), vendors);
            File.WriteAllText(host.Path_("AlternateVendor/VendorItems.json"), string.Join("\n", storedRows));
            return host;
        }

        /// <summary>
        /// Each number n becomes one vendor whose LastCost is n plus a half, so vendor 12 gets
        /// 12.5, which the first test checks.
        /// </summary>
        private static string Vendors(params int[] recNums)
        {
            return "[" + string.Join(",", recNums.Select(n => "{\"VendRecNum\":" + n + ",\"VendorName\":\"Vendor " + n + "\",\"LastCost\":" + n + ".5}")) + "]";
        }

        /// <summary>
        /// This reads the manager singleton, so it shows whichever model loaded or changed rows
        /// last, not a particular model.
        /// </summary>
        private static int AlternateCount
        {
            get { return AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.AlternateVendorCount; }
        }

        [Fact]
        public void GetData_MergesVendorListWithStoredRows_PreferredReadOnlyAndFirst()
        {
            // Vendor 12 is an alternate for item 500. Vendor 10 is stored as an alternate too,
            // although it is the preferred vendor below. Vendor 11's row belongs to item 501.
            using (Host(Vendors(10, 11, 12, 13),
                "{\"VendRecNum\":12,\"ItemRecNum\":500,\"NameTypeID\":2,\"NameKind\":1,\"ItemCost\":4.25,\"ItemNotes\":\"boxed\",\"LeadTime\":3,\"PurchaseUOM\":\"ea\",\"VendorPartNum\":\"C-12\",\"ModifiedDate\":\"20261201093000\"}",
                "{\"VendRecNum\":10,\"ItemRecNum\":500,\"NameTypeID\":2,\"NameKind\":1,\"ItemCost\":5,\"ItemNotes\":null,\"LeadTime\":null,\"PurchaseUOM\":null,\"VendorPartNum\":null,\"ModifiedDate\":\"20261130080000\"}",
                "{\"VendRecNum\":11,\"ItemRecNum\":501,\"NameTypeID\":2,\"NameKind\":1,\"ItemCost\":9,\"ItemNotes\":null,\"LeadTime\":null,\"PurchaseUOM\":null,\"VendorPartNum\":null,\"ModifiedDate\":\"20261130080000\"}"))
            {
                AlternateVendorModel model = new AlternateVendorModel();
                // Item 500 is loaded with vendor 10 as the preferred vendor.
                List<VendorItemEntity> rows = model.GetData(500, 10);

                // The preferred vendor comes first, then the stored alternate 12, then the rest in
                // vendor-list order, 11 then 13.
                Assert.Equal(new long[] { 10, 12, 11, 13 }, rows.Select(r => r.VendRecNum));
                Assert.True(rows[0].IsReadOnly);
                Assert.All(rows.Skip(1), r => Assert.False(r.IsReadOnly));
                VendorItemEntity alternate = rows[1];
                Assert.Equal("Alternate", alternate.Status);
                Assert.Equal(4.25, alternate.ItemCost);
                Assert.Equal(3.0, alternate.LeadTime);
                Assert.Equal("C-12", alternate.VendorPartNum);
                // The stored yyyyMMddHHmmss timestamp comes back as month/day/year.
                Assert.Equal("12/01/2026", alternate.ModifiedDateDB);
                Assert.Equal(12.5, alternate.LastCost);
                // another item's row is not this item's: vendor 11 stays plain
                Assert.Null(rows[2].Status);
                // Every row carries the requested item number, including vendor 11, whose stored
                // row was for another item.
                Assert.All(rows, r => Assert.Equal(500, r.ItemRecNum));
                // Only vendor 12 counts, because the preferred vendor's stored alternate row is
                // not counted.
                Assert.Equal(1, AlternateCount);
                // the preferred vendor stored as an alternate is queued to be cleared
                Assert.Equal(0, rows[0].NameKind);
                // Straight after the load, the preferred vendor is the only row reported as
                // changed.
                Assert.Equal(new long[] { 10 }, model.GetUpdatedData().Select(r => r.VendRecNum));
            }
        }

        [Fact]
        public void MarkAlternates_FifthRefused_ChangedRowsSavedAndReadBack()
        {
            using (Host(Vendors(1, 2, 3, 4, 5, 6)))
            {
                AlternateVendorModel model = new AlternateVendorModel();
                // With no stored rows, all vendors start plain for item 7, and vendor 1 is
                // preferred.
                List<VendorItemEntity> rows = model.GetData(7, 1);
                // Four alternates reach the limit.
                foreach (long vendor in new long[] { 2, 3, 4, 5 })
                {
                    rows.Single(r => r.VendRecNum == vendor).Status = "Alternate";
                }
                VendorItemEntity fifth = rows.Single(r => r.VendRecNum == 6);
                // the warning box is WPF, which Mono lacks: reaching it is what fails here
                Exception warning = Record.Exception(() => fifth.Status = "Alternate");
                Assert.Contains("PresentationFramework", warning.ToString());
                Assert.Equal("None", fifth.Status);
                Assert.Equal(0, fifth.NameKind);
                // The refused fifth vendor does not raise the count.
                Assert.Equal(4, AlternateCount);

                // marked then cleared: back to its baseline, not saved
                rows.Single(r => r.VendRecNum == 5).Status = "None";
                // Vendor 5 was marked and then cleared, so it is back at its loaded state and not
                // reported.
                List<VendorItemEntity> changed = model.GetUpdatedData();
                Assert.Equal(new long[] { 2, 3, 4 }, changed.Select(r => r.VendRecNum).OrderBy(n => n));
                Assert.True(model.SaveDataBacktoDB(changed));

                // A fresh model reads back the saved rows: the preferred vendor 1 first, then the
                // stored alternates 2, 3 and 4.
                List<VendorItemEntity> reread = new AlternateVendorModel().GetData(7, 1);
                Assert.Equal(new long[] { 1, 2, 3, 4 }, reread.Take(4).Select(r => r.VendRecNum));
                Assert.All(reread.Skip(1).Take(3), r =>
                {
                    Assert.Equal("Alternate", r.Status);
                    Assert.Equal(1, r.NameKind);
                    // Saving stamps each written row with the current date.
                    Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), r.ModifiedDateDB);
                });
                // The fresh load recounts the alternates: three.
                Assert.Equal(3, AlternateCount);

                // a stored alternate cleared is saved as None in place of its row
                AlternateVendorModel again = new AlternateVendorModel();
                // Clearing a stored alternate is a change, so it is saved and overwrites that
                // vendor's row.
                again.GetData(7, 1).Single(r => r.VendRecNum == 2).Status = "None";
                Assert.True(again.SaveDataBacktoDB(again.GetUpdatedData()));
                Assert.Equal(new long[] { 3, 4 }, new AlternateVendorModel().GetData(7, 1).Where(r => r.Status == "Alternate").Select(r => r.VendRecNum));
            }
        }

        [Fact]
        public void SecondLoad_CountsOnlyItsOwnAlternates()
        {
            using (Host(Vendors(1, 2, 3, 4, 5, 6)))
            {
                AlternateVendorModel first = new AlternateVendorModel();
                List<VendorItemEntity> rows = first.GetData(7, 1);
                // With no stored rows, skipping the preferred vendor leaves vendors 2 to 5 in list
                // order.
                foreach (VendorItemEntity row in rows.Skip(1).Take(4))
                {
                    row.Status = "Alternate";
                }
                Assert.True(first.SaveDataBacktoDB(first.GetUpdatedData()));

                // the same item again, then another item with no alternates: each may still reach four
                Assert.Equal(4, new AlternateVendorModel().GetData(7, 1).Count(r => r.Status == "Alternate"));
                // Reloading the same item recounts its four stored alternates instead of adding
                // them to the earlier count.
                Assert.Equal(4, AlternateCount);
                // Item 8 has no stored alternates, so this load resets the count to zero. That is
                // why one new mark is allowed and brings it to 1.
                List<VendorItemEntity> other = new AlternateVendorModel().GetData(8, 1);
                other[1].Status = "Alternate";
                Assert.Equal("Alternate", other[1].Status);
                Assert.Equal(1, AlternateCount);
            }
        }

        [Fact]
        public void GetData_HostWithoutVendorList_GivesNoRowsAndSavingNothingSucceeds()
        {
            // No vendor files are written, so the model has no vendor list to merge.
            using (HostIni host = new HostIni())
            {
                AlternateVendorModel model = new AlternateVendorModel();
                Assert.Empty(model.GetData(7, 1));
                Assert.Empty(model.GetUpdatedData());
                Assert.True(model.SaveDataBacktoDB(model.GetUpdatedData()));
                // Saving an empty change list succeeds without creating the table file.
                Assert.False(File.Exists(host.Path_("AlternateVendor/VendorItems.json")));
            }
        }

        [Fact]
        public void VendorPartNum_NotifiesItsOwnName()
        {
            VendorItemEntity row = new VendorItemEntity();
            List<string> names = new List<string>();
            row.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            // Setting the part number raises exactly one notification, and it carries this
            // property's own name.
            row.VendorPartNum = "P-1";
            Assert.Equal(new[] { "VendorPartNum" }, names);
        }
    }

    public class AlternateVendorConvertorTests
    {
        [Fact]
        public void TimestampToDateConvertor_GivesMonthDayYear()
        {
            // The yyyyMMddHHmmss text becomes MM/dd/yyyy, and null becomes an empty string rather
            // than an exception.
            Assert.Equal("03/15/2024", TimestampToDateConvertor.convertFromtimestamp("20240315120000"));
            Assert.Equal("", TimestampToDateConvertor.convertFromtimestamp(null));
        }

        [Fact]
        public void StringAndJsonConvertor_RoundTripsRowsAndSwallowsBadInput()
        {
            StringAndJsonConvertor convertor = new StringAndJsonConvertor();
            List<VendorItemEntity> rows = new List<VendorItemEntity>
            {
                new VendorItemEntity { VendRecNum = 3, ItemRecNum = 9, VendorName = "Cog \"Works\"", ItemCost = 1.5, LeadTime = null, NameKind = 1 },
                new VendorItemEntity { VendRecNum = 4, ItemRecNum = 9, ItemNotes = "two\nlines" }
            };
            string json = convertor.ListToJSONStringConvertor(rows);

            // The reader takes a whole document plus the name of the property that holds the
            // array, so the list is wrapped under "rows".
            List<VendorItemEntity> back = convertor.JSONStringToListConvertor("{\"rows\":" + json + "}", "rows");
            Assert.Equal(2, back.Count);
            Assert.Equal("Cog \"Works\"", back[0].VendorName);
            Assert.Equal(1.5, back[0].ItemCost);
            Assert.Null(back[0].LeadTime);
            Assert.Equal(1, back[0].NameKind);
            Assert.Equal("two\nlines", back[1].ItemNotes);

            // A property that is not an array, and text that is not JSON, both give an empty list
            // instead of an exception.
            Assert.Empty(convertor.JSONStringToListConvertor("{\"rows\":5}", "rows"));
            Assert.Empty(convertor.JSONStringToListConvertor("not json", "rows"));
        }
    }
}
