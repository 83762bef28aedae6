/*
 * Represents one part of a transaction by its fixed-width text header, held in the headerChunk
 * struct field that every header method shares. FillHeader formats numbers as zero-padded text
 * into that header, WritePart appends its fields to a string, and ReadPart fills the same fields
 * back from a file stream. GetPartSize and GetError turn the stored text back into numbers. The
 * identifying values set by PassTransactionInfo are kept apart from the header.
 */
using System;
using System.IO;
using InetClntUpdated.Utils;
using static InetClntUpdated.Utils.CommonEnumAndConstants;
using static InetClntUpdated.UpdateDirectory.UpdateDirectoryDef;

namespace InetClntUpdated.UpdateDirectory
{
    public class ZQFTransactionPart
    {
        /// <summary>
        /// A struct, so methods change header fields through this field; the HeaderChunk property
        /// hands out copies.
        /// </summary>
        private UpdateDirectoryDef.SQFPartHeader headerChunk;
        private InetClntUpdated.Utils.CommonEnumAndConstants.QFAppID appID ;
        private InetClntUpdated.Utils.CommonEnumAndConstants.QFSubAppID subAppID;
        private InetClntUpdated.Utils.CommonEnumAndConstants.QFPlatformID platformID;
        private String customerID;

        public ZQFTransactionPart()
        {
            // new SQFPartHeader() leaves every header field null until FillHeader or ReadPart
            // runs.
            HeaderChunk = new SQFPartHeader();
            CustomerID = "";
        }

        /// <summary>
        /// Zero-pads on the left to at least length digits, e.g. (52, 3) gives "052"; a longer
        /// number is not cut, so (1234, 3) gives "1234" and widens the header.
        /// </summary>
        public static String ConvertNumber(int number, int length)
        {
            return number.ToString().PadLeft(length, '0');
        }

        /// <summary>
        /// Removes every space, not only leading ones, e.g. "  AB C" becomes "ABC".
        /// </summary>
        public static String StripPadding(String stringToRemovePadding)
        {
            return stringToRemovePadding.Replace(" ", "");
        }

        public void PassTransactionInfo(InetClntUpdated.Utils.CommonEnumAndConstants.QFAppID qfAppID, InetClntUpdated.Utils.CommonEnumAndConstants.QFSubAppID qfSubAppID, InetClntUpdated.Utils.CommonEnumAndConstants.QFPlatformID qfPlatformID, String qfCustomerID)
        {
            AppID = qfAppID;
            SubAppID = qfSubAppID;
            PlatformID = qfPlatformID;
            CustomerID = qfCustomerID;
        }

        public void FillHeader(int dataChunkSize, InetClntUpdated.UpdateDirectory.UpdateDirectoryEnumsAndConstants.ServiceID serviceID, InetClntUpdated.UpdateDirectory.UpdateDirectoryEnumsAndConstants.SubServiceID subServiceID, int partID, InetClntUpdated.Utils.CommonEnumAndConstants.QFError error, String moreError)
        {
            // 52 is the total header width, 3+8+2+2+2+10+5+20; ReadPart subtracts it from this
            // value to find extra header bytes to skip.
            headerChunk.HeaderChunkSize = ConvertNumber(52, 3);
            headerChunk.DataChunkSize = ConvertNumber(dataChunkSize, 8);
            // Copied without padding; ReadPart reads this field as 2 characters, so the constant's
            // length must match that width to keep the following fields aligned.
            headerChunk.HeaderVersion = InetClntUpdated.UpdateDirectory.UpdateDirectoryEnumsAndConstants.HeaderChunkVersion;
            // Enum members become their numbers, e.g. a ServiceID of 7 gives "07".
            headerChunk.ServiceID = ConvertNumber((int)serviceID, 2);
            headerChunk.SubServiceID = ConvertNumber((int)subServiceID, 2);
            headerChunk.PartID = ConvertNumber(partID, 10);
            headerChunk.Error = ConvertNumber((int)error, 5);
            // A null moreError keeps the previous MoreError; WritePart pads whatever is there to
            // 20.
            if (moreError != null)
                headerChunk.MoreError = moreError;
        }

        /// <summary>
        /// Adds the two parsed sizes, e.g. "052" and "00001000" give 1052; returns 0 when either
        /// parse yields a negative value.
        /// </summary>
        public int GetPartSize()
        {
            int headerChunkSize;
            int dataSize;

            headerChunkSize = GetHeaderChunkSize();
            dataSize = GetDataChunkSize();

            if (headerChunkSize < 0 || dataSize < 0)
                return 0;
            else
                return headerChunkSize + dataSize;
        }

        public int GetHeaderChunkSize()
        {
            return CommonMethods.ConvertStringToInt(HeaderChunk.HeaderChunkSize);
        }

        public int GetDataChunkSize()
        {
            return CommonMethods.ConvertStringToInt(HeaderChunk.DataChunkSize);
        }

        /// <summary>
        /// Right-aligns in spaces to length, e.g. ("E1", 5) gives "   E1"; null or empty yields
        /// length spaces, and text longer than length is returned whole.
        /// </summary>
        public static String CopyAndPad(String sourceString, int length)
        {
            String destString = "";
            String nullString = " ";

            if (!string.IsNullOrEmpty(sourceString))
            {
                destString = sourceString.PadLeft(length);
            }
            else
            {
                destString = nullString.PadLeft(length);
            }

            return destString;
        }

        /// <summary>
        /// Left-aligned twin of CopyAndPad: ("E1", 5) gives "E1   ".
        /// </summary>
        public static String CopyAndPadRight(String sourceString, int length)
        {
            String destString = "";
            String nullString = " ";

            if (!string.IsNullOrEmpty(sourceString))
            {
                destString = sourceString.PadRight(length);
            }
            else
            {
                destString = nullString.PadRight(length);
            }

            return destString;
        }

        public virtual InetClntUpdated.Utils.CommonEnumAndConstants.QFError WritePart(ref String theStream)
        {
            try
            {
                // Fields are appended in header order without padding, so fixed widths depend on
                // FillHeader having formatted them; on a freshly constructed part the null fields
                // add nothing.
                theStream = theStream + HeaderChunk.HeaderChunkSize + HeaderChunk.DataChunkSize + HeaderChunk.HeaderVersion + HeaderChunk.ServiceID + HeaderChunk.SubServiceID + HeaderChunk.PartID + HeaderChunk.Error;

                // Only MoreError is padded here; a value over 20 characters is kept whole and
                // lengthens the record.
                String moreError = CopyAndPad(HeaderChunk.MoreError, 20);

                theStream = theStream + moreError;
            }

            catch (Exception e)
            {
                return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICError;
            }

            return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError;
        }

        /// <summary>
        /// Reads the header fields in the order and widths WritePart produces, storing each into
        /// headerChunk as it goes.
        /// </summary>
        public virtual InetClntUpdated.Utils.CommonEnumAndConstants.QFError ReadPart(System.IO.FileStream file)
        {
            String readData = "";
            InetClntUpdated.Utils.CommonEnumAndConstants.QFError eRet = InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError;

            int fileBeginPos = 0;

            try
            {
                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 3, ref readData);
                // Any failed read returns its error at once, leaving the fields read so far stored
                // in headerChunk.
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.HeaderChunkSize = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 8, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.DataChunkSize = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 2, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.HeaderVersion = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 2, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.ServiceID = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 2, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.SubServiceID = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 10, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.PartID = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 5, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                headerChunk.Error = readData;


                eRet = CommonMethods.ReadFileData(file, fileBeginPos, 20, ref readData);
                if (eRet != InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError)
                    return eRet;

                // Strips the left padding CopyAndPad added, along with any spaces inside the
                // message.
                headerChunk.MoreError = StripPadding(readData);

                // Skips header bytes beyond the 52 known ones, e.g. a header size of "060" seeks 8
                // bytes forward; 52 or smaller seeks nothing.
                int readSize = GetHeaderChunkSize() - 52;

                if (readSize > 0)
                {
                    file.Seek(readSize, SeekOrigin.Current);
                }
            }
            catch (System.ArgumentNullException e)
            {
                // ArgumentNullException maps to InvalidParameter, a disposed stream to
                // InvalidObjectState, and anything else to ICError.
                return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.InvalidParameter;
            }
            catch (System.ObjectDisposedException e)
            {
                return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.InvalidObjectState;

            }
            catch (Exception e)
            {
                return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICError;
            }

            return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError;
        }
        public InetClntUpdated.Utils.CommonEnumAndConstants.QFError GetError()
        {
            InetClntUpdated.Utils.CommonEnumAndConstants.QFError qfError = InetClntUpdated.Utils.CommonEnumAndConstants.QFError.ICNoError;
            try
            {
                // The cast accepts any integer, so a code with no QFError member comes back as a
                // bare number; an exception during conversion gives InvalidParameter.
                qfError = (InetClntUpdated.Utils.CommonEnumAndConstants.QFError)CommonMethods.ConvertStringToInt(HeaderChunk.Error);
            }
            catch (Exception e)
            {
                return InetClntUpdated.Utils.CommonEnumAndConstants.QFError.InvalidParameter;
            }

            return qfError;
        }
        public String GetMoreError()
        {
            return HeaderChunk.MoreError;
        }
        /// <summary>
        /// Returns a copy; assign a whole SQFPartHeader here, since setting a member through this
        /// property does not compile.
        /// </summary>
        public UpdateDirectoryDef.SQFPartHeader HeaderChunk { get => headerChunk; set => headerChunk = value; }
        public InetClntUpdated.Utils.CommonEnumAndConstants.QFAppID AppID { get => appID; set => appID = value; }
        public InetClntUpdated.Utils.CommonEnumAndConstants.QFSubAppID SubAppID { get => subAppID; set => subAppID = value; }
        public InetClntUpdated.Utils.CommonEnumAndConstants.QFPlatformID PlatformID { get => platformID; set => platformID = value; }
        public String CustomerID { get => customerID; set => customerID = value; }
    }
}
