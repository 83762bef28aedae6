/*
 * Exercises the bank-product and EFIN INI persistence types against throwaway files in the temp
 * folder. Each test writes through one API and reads back through a fresh instance or static call.
 * It then inspects the raw file text to check two things: the values survive, and sensitive values
 * such as EFINs, SSNs and CAN strings never appear in plain form. The last test checks that ack
 * tokens land only in the file passed with each call, so two files keep separate tokens for the
 * same EFIN.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Intuit.Applications.ProSeries.Utils.Ini.BPINIReader;
using Intuit.Applications.ProSeries.Utils.Ini.EFINIReader;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;
using Xunit;

namespace Tests.ProSeriesUtils
{
    public class BankProductEfinIniTests
    {
        /// <summary>
        /// A fresh GUID in every name means no two tests share a file, and each test starts with a
        /// path that does not exist yet.
        /// </summary>
        private static string TempPath(string name) =>
            Path.Combine(Path.GetTempPath(), "psutils_" + Guid.NewGuid().ToString("N") + "_" + name);

        [Fact]
        public void BPRegDataWritesAndReadsBackWithSensitiveValuesHidden()
        {
            string file = TempPath("BankProd.ini");
            // OwnerEIN is deliberately left unset, and the read-back below expects it to come back
            // as an empty string.
            var reg = new BPRegData("123456", file) { Valid = "1", OwnerCoName = "Acme Tax", OwnerSSN = "987-65-4321", OwnerDOB = "01/02/1970" };
            reg.Write();

            // A second instance with the same EFIN and path has none of the first one's in-memory
            // values, so anything it reports must have come from the file.
            var again = new BPRegData("123456", file);
            Assert.Equal(new[] { "1", "Acme Tax", "987-65-4321", "01/02/1970", "" },
                new[] { again.Valid, again.OwnerCoName, again.OwnerSSN, again.OwnerDOB, again.OwnerEIN });
            string text = File.ReadAllText(file);
            // The company name is stored as plain text under RegOwnerCoName, while neither the SSN
            // nor the EFIN given to the constructor may appear anywhere in the file.
            Assert.Contains("RegOwnerCoName=Acme Tax", text);
            Assert.DoesNotContain("987-65-4321", text);
            Assert.DoesNotContain("123456", text);
        }

        [Fact]
        public void BPSelectionDataRoundTripsEfinLists()
        {
            string file = TempPath("BankProd.ini");
            // The empty EFINsToTransmit list is written on purpose, so the read-back can show that
            // an empty list comes back empty.
            var selection = new BPSelectionData(file) { CheckedEFINS = new List<string> { "111111", "222222" }, EFINsToTransmit = new List<string>() };
            selection.Write();

            var again = new BPSelectionData(file);
            Assert.Equal(new[] { "111111", "222222" }, again.CheckedEFINS);
            Assert.Empty(again.EFINsToTransmit);
            Assert.DoesNotContain("111111", File.ReadAllText(file));
        }

        [Fact]
        public void EfinEntriesEnrollmentsAndAckTokenRoundTrip()
        {
            string file = TempPath("EFile.ini");
            // Before any token is written, reading one for an EFIN from an absent file gives "0".
            Assert.Equal("0", EFINReadWrite.ReadEFINAckToken("123456", file));
            EFINReadWrite.WriteEFINAckToken("123456", "tok-9", file);
            Assert.Equal("tok-9", EFINReadWrite.ReadEFINAckToken("123456", file));

            // Two EFINs are written; later the file must contain EFEntryCount=2 in plain text but
            // not the EFIN digits themselves.
            EFINReadWrite.WriteEFINs(new List<string> { "123456", "654321" }, file);
            // The CAN slots come from outside this assembly; put two beside the EFIN entries.
            var access = new INIAccess(file);
            access.WriteValue(new INIEntry("EFiling", "EFCANEntry1", false, true, true) { Value = "CAN-A" });
            access.WriteValue(new INIEntry("EFiling", "EFCANEntry2", false, true, true) { Value = "CAN-B" });

            var persister = new AuditAssistEnrollmentsPersister();
            // CAN-A matches a slot written above and CAN-Z matches none. The read yields one entry
            // per CAN slot in slot order: CAN-A keeps FirmLevel, CAN-B has no enrollment and reads
            // as Unknown, and CAN-Z does not appear.
            persister.WriteAuditAssistEnrollments(new List<FirmEnrollment>
            {
                new FirmEnrollment { CAN = "CAN-A", AAEnrollment = FirmEnrollment.kAAEnrollmentFirmLevel },
                new FirmEnrollment { CAN = "CAN-Z", AAEnrollment = FirmEnrollment.kAAEnrollmentReturnLevel },
            }, file);

            List<FirmEnrollment> read = persister.ReadAuditAssistEnrollments(file);
            Assert.Equal(new[] { "CAN-A=FirmLevel", "CAN-B=Unknown" }, read.ConvertAll(e => e.CAN + "=" + e.AAEnrollment));
            string text = File.ReadAllText(file);
            Assert.Contains("EFEntryCount=2", text);
            Assert.DoesNotContain("654321", text);
            Assert.DoesNotContain("CAN-A", text);
        }

        [Fact]
        public void EfinAckTokensGoToTheFileNamedInEachCall()
        {
            // Both paths end in the same file name but differ by GUID, so they are two separate
            // files.
            string first = TempPath("EFile.ini"), second = TempPath("EFile.ini");
            EFINReadWrite.WriteEFINAckToken("123456", "tok-1", first);
            EFINReadWrite.WriteEFINAckToken("123456", "tok-2", second);
            Assert.Equal("tok-1", EFINReadWrite.ReadEFINAckToken("123456", first));
            Assert.Equal("tok-2", EFINReadWrite.ReadEFINAckToken("123456", second));
        }
    }
}
