using System;
using System.IO;
using System.Security.Cryptography;

namespace ManagedCommon.Utils
{
    /// <summary>MD5 digests of files.</summary>
    public class ComputeMD5Hash
    {
        /// <summary>The MD5 of the file's content, Base64 encoded as an S3 upload's Content-MD5 header takes it.</summary>
        public string GetFileContentMD5HashForAwsS3Upload(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(filePath))
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }
    }
}
