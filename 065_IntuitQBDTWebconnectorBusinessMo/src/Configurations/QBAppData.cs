/*
 * Holds one application's registration as a JSON record; AppId and AppName are required, so
 * deserialization fails when either is absent, while the three preference strings keep their
 * defaults when omitted.
 */
using Newtonsoft.Json;
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    public class QBAppData
    {
        [JsonProperty("AppId", Required = Required.Always)]
        public string AppId { get; set; }


        [JsonProperty("AppName", Required = Required.Always)]
        public string AppName { get; set; }


        [JsonProperty("AuthFlags")]
        public int AuthFlags { get; set; }


        [JsonProperty("UnattendeModePrefType")]
        public string UnattendeModePrefType { get; set; } = "umpOptional";


        [JsonProperty("PersonalDataPrefType")]
        public string PersonalDataPrefType { get; set; } = "pdpOptional";


        [JsonProperty("FileMode")]
        public string FileMode { get; set; } = "qbFileOpenDoNotCare";


        [JsonProperty("OwnerId")]
        public string OwnerId { get; set; }


        /// <summary>
        /// Overwrites every property with the values from data, including nulls, so this instance
        /// becomes a copy; a null data throws NullReferenceException.
        /// </summary>
        internal void Update(QBAppData data)
        {
            AppId = data.AppId;
            AppName = data.AppName;
            AuthFlags = data.AuthFlags;
            FileMode = data.FileMode;
            OwnerId = data.OwnerId;
            PersonalDataPrefType = data.PersonalDataPrefType;
            UnattendeModePrefType = data.UnattendeModePrefType;
        }
    }
}
