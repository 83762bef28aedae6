/*
 * Runs EmvProcessor's card flows against the reader described in the host settings. The
 * [EmvReader] section fixes how the card is presented, along with its data, applications and NFC
 * support. Each test follows the call order of connect, session, start and its steps, then
 * disconnect. After each step it reads the Status field from the JSON workflow state.
 * Inserted-card, swiped, no-card with cancel, and tap-capability cases are covered.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Bbpos.BBDevice.ClassicDesktop;
using BrareTro;
using Xunit;

namespace Tests.BrareTroTests
{
    /// <summary>The bridge's part (040): EmvProcessor's calls and the state JSON it reads; the reader is the BBPOS stand-in, its card set in [EmvReader].</summary>
    public class ReaderTests
    {
        /// <summary>
        /// Settings shared by every test: vendor token, reader present and serial number. Each test
        /// appends its own card lines.
        /// </summary>
        private const string Reader = "[SBSSettings]\nEMV.VendorToken=vendor-token\n[EmvReader]\nPresent=1\nSerialNumber=CHB1300001\n";

        /// <summary>
        /// EmvWorkFlowState is read again on each call, so every assertion sees the state after the
        /// step just made.
        /// </summary>
        private static Dictionary<string, object> State(EmvProcessor emv)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(emv.EmvWorkFlowState.ToString());
        }

        [Fact]
        public void ChipSaleSelectsApplicationGoesOnlineAndGivesBatchData()
        {
            using (var host = new HostFolder(Reader + "Card=insert\nCardTlv=5A0847617390010101195F24032512319F34031F0302\n"
                + "Applications=A0000000031010 VISA CREDIT,A0000000032010 VISA ELECTRON\n"))
            {
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                Assert.True(emv.IsConnected());
                Assert.Equal("USB", emv.GetConnectionMode());
                emv.InitializeSession();
                Assert.Equal("SessionInitialized", State(emv)["Status"]);

                // With two applications listed, the flow stops at RequestSelectApplication until
                // one is chosen.
                emv.StartEmv("12.34");
                Assert.Equal("RequestSelectApplication", State(emv)["Status"]);
                // Index 1 picks the second listed application, so its identifier shows up in
                // ICCRequestData.
                emv.RequestSelectApplication(1);
                Assert.Equal("RequestFinalConfirm", State(emv)["Status"]);
                emv.SendFinalConfirmResult(true);

                var card = JsonConvert.DeserializeObject<Dictionary<string, string>>(emv.EMVGetCardParameters());
                // ReadMode is "1" for an inserted card and "0" for a swipe.
                Assert.Equal("1", card["ReadMode"]);
                Assert.Equal("NONE", card["CardVerificationMethod"]);
                Assert.Equal("251231", card["ExpDate"]);
                Assert.Contains("9F0206000000001234", card["ICCRequestData"]);
                Assert.Contains("4F07A0000000032010", card["ICCRequestData"]);

                // The online result passed here shows up in the batch data, and the transaction
                // ends APPROVED.
                emv.SendOnlineProcessResult("8A023030");
                Assert.Contains("8A023030", emv.EMVGetBatchData());
                Dictionary<string, object> state = State(emv);
                Assert.Equal("ReturnTransactionResult", state["Status"]);
                Assert.Equal("APPROVED", state["TxnResult"]);
                // The "State transition" field keeps the path of statuses, joined with " => ".
                Assert.Contains("RequestOnlineProcess => ReturnBatchData => ReturnTransactionResult", (string)state["State transition"]);
                emv.DisconnectUsb();
            }
        }

        [Fact]
        public void SwipeGivesCardDataAndCancelEndsTheWait()
        {
            using (new HostFolder(Reader + "Card=swipe\nMaskedPAN=476173******0119\nExpiryDate=2512\nCardholderName=DOE/JANE\nServiceCode=201\n"))
            {
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                emv.InitializeSession();
                emv.StartEmv("5.00");
                // A swipe skips application selection: the card data is there right after
                // StartEmv.
                var card = JsonConvert.DeserializeObject<Dictionary<string, string>>(emv.EMVGetCardParameters());
                Assert.Equal("0", card["ReadMode"]);
                Assert.Equal("476173******0119", card["CardNum"]);
                Assert.Equal("DOE/JANE", card["CardHolderName"]);
                Assert.Equal("MSR", State(emv)["CheckCardResult"]);
                emv.DisconnectUsb();
            }
            using (new HostFolder(Reader + "Card=none\n"))
            {
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                emv.InitializeSession();
                emv.StartEmv("5.00");
                // With Card=none the flow waits for a card until CancelCheckCard moves it to
                // ReturnCancelCheckCardResult.
                Assert.Equal("WaitingForCard", State(emv)["Status"]);
                emv.CancelCheckCard();
                Assert.Equal("ReturnCancelCheckCardResult", State(emv)["Status"]);
                // After the cancel, taking the PCCP API lock succeeds.
                Assert.True(emv.GetApiLock(EmvOperationType.PCCP));
                emv.DisconnectUsb();
            }
        }
    
        /// <summary>A tap reader swapped for one without NFC: the state shows the mode the reader waits in.</summary>
        [Fact]
        public void WaitingForCardKeepsTheModeTheReaderReports()
        {
            // TapEnabled stays 1 in both cases, so only the reader's NfcSupported setting changes
            // between them.
            const string dce = "<DCE><Section name=\"PAYMENTS_EMV\"><Key name=\"TapEnabled\">1</Key></Section></DCE>";
            using (new HostFolder(Reader + "NfcSupported=1\nCard=none\n", dce))
            {
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                emv.getEmvDeviceInfo();
                // Asking for device info is enough to set CheckCardMode, without starting a
                // session.
                Assert.Equal("SWIPE_INSERT_TAP", State(emv)["CheckCardMode"]);
                emv.DisconnectUsb();
            }
            using (new HostFolder(Reader + "NfcSupported=0\nCard=none\n", dce))
            {
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                emv.InitializeSession();
                emv.StartEmv("1.00");
                Assert.Equal("WaitingForCard", State(emv)["Status"]);
                // Tap is enabled in the config, but the mode is the one the reader reports,
                // SWIPE_INSERT_ONLY.
                Assert.Equal("SWIPE_INSERT_ONLY", State(emv)["CheckCardMode"]);
                emv.CancelCheckCard();
                emv.DisconnectUsb();
            }
        }
    }
}
