// Stands in for the BBPOS SDK's BBDeviceController: one card reader on USB. What the reader holds and
// which card it is handed come from section [EmvReader] of the host settings file (QBHOST_INI):
//   Present=1                      a reader is plugged in
//   SerialNumber, FirmwareVersion, NfcSupported   its device info
//   Card=insert|swipe              the card presented when a card is asked for (none: no card comes)
//   CardTlv=<hex TLV>              the chip's data (insert); MaskedPAN, ExpiryDate, CardholderName, ServiceCode (swipe)
//   Applications=AID label,...     the card's applications (more than one asks for a selection)
//   CAPK=rid:index;...             the keys the reader holds at start, slot by slot
// Callbacks come back on the caller's thread, in the order the reader sends them. With no reader, or no
// session, a card call answers onError.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ManagedCommon.Utils;

namespace Bbpos.BBDevice.ClassicDesktop
{
    public class BBDeviceController
    {
        private const string Section = "EmvReader";

        private static BBDeviceController instance;

        private readonly BBDeviceControllerListener listener;
        private bool connected;
        private bool sessionInitialized;
        private string amount;
        private List<string> applications = new List<string>();
        private int selectedApplication;
        private List<CAPK> keys;

        private BBDeviceController(BBDeviceControllerListener listener)
        {
            this.listener = listener;
        }

        public static BBDeviceController getInstance(BBDeviceControllerListener listener)
        {
            if (instance == null)
            {
                instance = new BBDeviceController(listener);
            }
            return instance;
        }

        private static string Setting(string key, string fallback = "")
        {
            return HostSettings.Read(Section, key) ?? fallback;
        }

        private static bool Present
        {
            get { string v = Setting("Present", "0"); return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); }
        }

        public void startUsb()
        {
            if (!Present)
            {
                listener.onError(Error.USB_DEVICE_NOT_FOUND, "No reader found on USB");
            }
            else if (connected)
            {
                listener.onError(Error.Device_AlreadyConnected, "Reader already connected");
            }
            else
            {
                connected = true;
                listener.onUsbConnected();
            }
        }

        public void stopUsb()
        {
            if (connected)
            {
                connected = false;
                sessionInitialized = false;
                listener.onUsbDisconnected();
            }
        }

        public void isDeviceHere()
        {
            listener.onDeviceHere(Present);
        }

        public ConnectionMode getConnectionMode()
        {
            return connected ? ConnectionMode.USB : ConnectionMode.NONE;
        }

        public bool isSessionInitialized()
        {
            return sessionInitialized;
        }

        public void initSession(string vendorToken)
        {
            if (!connected)
            {
                listener.onSessionError(SessionError.DEVICE_NOT_INITIALIZED, "Reader not connected");
            }
            else if (string.IsNullOrEmpty(vendorToken))
            {
                listener.onSessionError(SessionError.INVALID_VENDOR_TOKEN, "Vendor token missing");
            }
            else
            {
                sessionInitialized = true;
                listener.onSessionInitialized();
            }
        }

        public void resetSession()
        {
            sessionInitialized = false;
        }

        public void getDeviceInfo()
        {
            if (!Ready()) return;
            listener.onReturnDeviceInfo(new Dictionary<string, string>
            {
                { "serialNumber", Setting("SerialNumber") },
                { "bID", Setting("BID") },
                { "productID", Setting("ProductID") },
                { "vendorID", Setting("VendorID") },
                { "firmwareVersion", Setting("FirmwareVersion") },
                { "isSupportedNfc", Setting("NfcSupported", "0") == "1" ? "True" : "False" },
            });
        }

        private bool Ready()
        {
            if (!connected)
            {
                listener.onError(Error.COMM_ERROR, "Reader not connected");
            }
            return connected;
        }

        private bool InSession()
        {
            if (!Ready()) return false;
            if (!sessionInitialized)
            {
                listener.onError(Error.CMD_NOT_AVAILABLE, "Session not initialized");
            }
            return sessionInitialized;
        }

        public void startEmv(Dictionary<string, object> config)
        {
            if (!InSession()) return;
            CheckCardMode mode = config.ContainsKey("checkCardMode") ? (CheckCardMode)config["checkCardMode"] : CheckCardMode.SWIPE_INSERT_ONLY;
            if (mode == CheckCardMode.SWIPE_INSERT_TAP && Setting("NfcSupported", "0") != "1")
            {
                mode = CheckCardMode.SWIPE_INSERT_ONLY; // a reader without NFC cannot wait for a tap
            }
            listener.onWaitingForCard(mode);
            string card = Setting("Card", "none").ToLowerInvariant();
            if (card == "swipe")
            {
                listener.onReturnCheckCardResult(CheckCardResult.MSR, new Dictionary<string, string>
                {
                    { "maskedPAN", Setting("MaskedPAN") },
                    { "expiryDate", Setting("ExpiryDate") },
                    { "cardholderName", Setting("CardholderName") },
                    { "serviceCode", Setting("ServiceCode") },
                    { "encTrack2", Setting("EncTrack2") },
                    { "ksn", Setting("Ksn") },
                });
            }
            else if (card == "insert")
            {
                listener.onReturnCheckCardResult(CheckCardResult.INSERTED_CARD, new Dictionary<string, string>());
                listener.onRequestSetAmount();
            }
        }

        public void setAmount(Dictionary<string, object> config)
        {
            if (!InSession()) return;
            amount = Convert.ToString(config["amount"], CultureInfo.InvariantCulture);
            applications = Setting("Applications").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToList();
            selectedApplication = 0;
            if (applications.Count > 1)
            {
                listener.onRequestSelectApplication(applications);
            }
            else
            {
                listener.onRequestFinalConfirm();
            }
        }

        public void selectApplication(int index)
        {
            if (!InSession()) return;
            if (index < 0 || index >= applications.Count)
            {
                listener.onError(Error.INPUT_INVALID, "No application " + index);
                return;
            }
            selectedApplication = index;
            listener.onRequestFinalConfirm();
        }

        public void cancelSelectApplication()
        {
            if (!InSession()) return;
            listener.onReturnTransactionResult(TransactionResult.CANCEL);
        }

        public void sendFinalConfirmResult(bool isConfirmed)
        {
            if (!InSession()) return;
            if (!isConfirmed)
            {
                listener.onReturnTransactionResult(TransactionResult.TRANSACTION_TERMINATED);
                return;
            }
            listener.onRequestOnlineProcess(CardTransactionTlv());
        }

        /// <summary>The chip's data with the amount (9F02, 12 digits of minor units) and the chosen application (4F).</summary>
        private string CardTransactionTlv()
        {
            decimal value;
            decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            string tlv = Setting("CardTlv") + "9F0206" + ((long)(value * 100)).ToString("D12");
            if (applications.Count > 0)
            {
                string aid = applications[selectedApplication].Split(' ')[0];
                tlv += "4F" + (aid.Length / 2).ToString("X2") + aid;
            }
            return tlv;
        }

        /// <summary>The host's answer: authorisation response code 8A "00" (hex 3030) approves.</summary>
        public void sendOnlineProcessResult(string tlv)
        {
            if (!InSession()) return;
            Dictionary<string, string> answer = decodeTlv(tlv);
            string code;
            // Approval here rests only on the host's 8A being "00" (hex 3030). Under EMV, a real
            // card still makes its own decision in the second GENERATE AC after the host answers,
            // and can decline a transaction the issuer approved. This stub never declines after an
            // approval.
            bool approved = answer.TryGetValue("8A", out code) && code == "3030";
            listener.onReturnBatchData(CardTransactionTlv() + (code == null ? "" : "8A02" + code));
            listener.onReturnTransactionResult(approved ? TransactionResult.APPROVED : TransactionResult.DECLINED);
        }

        public void cancelCheckCard()
        {
            listener.onReturnCancelCheckCardResult(connected);
        }

        private List<CAPK> Keys
        {
            get
            {
                if (keys == null)
                {
                    keys = Setting("CAPK").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select((k, i) => new CAPK
                    {
                        location = (i + 1).ToString("X2"),
                        rid = k.Split(':')[0],
                        index = k.Split(':').Length > 1 ? k.Split(':')[1] : "",
                    }).ToList();
                }
                return keys;
            }
        }

        public void getCAPKList()
        {
            if (!Ready()) return;
            listener.onReturnCAPKList(Keys.ToList());
        }

        /// <summary>Writes a key into its slot; a slot the reader does not have is refused.</summary>
        public void updateCAPK(CAPK capk)
        {
            if (!Ready()) return;
            int slot = Keys.FindIndex(k => k.location == capk.location);
            if (slot >= 0)
            {
                Keys[slot] = capk;
            }
            listener.onReturnUpdateCAPKResult(slot >= 0);
        }

        /// <summary>Splits BER-TLV hex into tag => value hex (tags in upper case, one level).</summary>
        public static Dictionary<string, string> decodeTlv(string tlv)
        {
            var result = new Dictionary<string, string>();
            int i = 0;
            try
            {
                while (tlv != null && i + 4 <= tlv.Length)
                {
                    int start = i;
                    int first = Convert.ToInt32(tlv.Substring(i, 2), 16);
                    i += 2;
                    if ((first & 0x1F) == 0x1F)
                    {
                        int next;
                        do { next = Convert.ToInt32(tlv.Substring(i, 2), 16); i += 2; } while ((next & 0x80) != 0);
                    }
                    string tag = tlv.Substring(start, i - start).ToUpperInvariant();
                    int length = Convert.ToInt32(tlv.Substring(i, 2), 16);
                    i += 2;
                    if (length > 0x80)
                    {
                        int count = length & 0x7F;
                        length = Convert.ToInt32(tlv.Substring(i, count * 2), 16);
                        i += count * 2;
                    }
                    result[tag] = tlv.Substring(i, length * 2);
                    i += length * 2;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A cut-off element ends the data.
            }
            return result;
        }
    }
}
