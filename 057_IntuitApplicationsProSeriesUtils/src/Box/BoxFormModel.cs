/*
 * Data classes shaped for Newtonsoft.Json: a BoxFormRequest carries a request URL, form version id
 * and Values, which nest a typed list of Datum entries (local path, size) and a target Folder.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Intuit.Applications.ProSeries.Utils.Box
{
    public class Datum
    {
        public string local_path { get; set; }
        public long size { get; set; }
    }

    public class Element0
    {
        public string type { get; set; }
        public List<Datum> data { get; set; }
    }

    public class Folder
    {
        public string type { get; set; }
        public string id { get; set; }
    }

    public class Values
    {
        /// <summary>
        /// A hyphenated JSON key cannot be a C# identifier, so this attribute maps it onto the
        /// property.
        /// </summary>
        [JsonProperty("element-0")]
        public Element0 Element0 { get; set; }
        public Folder folder { get; set; }
    }

    public class BoxFormRequest
    {
        public string fileRequestURL { get; set; }
        public string formVersionId { get; set; }
        public Values values { get; set; }
    }

    public class BoxUploadConfiguration
    {
        public string RequestUrl { get; set; }
        public string RequestFormVersionId { get; set; }
        public string ParentFolderId { get; set; }
    }
}
