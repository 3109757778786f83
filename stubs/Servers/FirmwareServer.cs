// Stand-in for the band's firmware web service: a JSON document {version, path} naming the latest
// published firmware and where to download it, and the firmware zips themselves.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Servers
{
    public sealed class FirmwareServer : LocalServer
    {
        /// <summary>The path of the "latest firmware" document, the one the app's URL names.</summary>
        public const string CurrentPath = "/v1/firmware/forceband/current";

        private readonly Dictionary<string, byte[]> _zips = new Dictionary<string, byte[]>();
        private string _latest;

        /// <summary>The address of the "latest firmware" document.</summary>
        public string CurrentUrl
        {
            get { return Url + CurrentPath.Substring(1); }
        }

        /// <summary>
        /// Makes a version the latest one; its zip (one firmware image) is served unless
        /// withFile is false, as when the document was updated before the file was uploaded.
        /// </summary>
        public byte[] Publish(string version, bool withFile = true)
        {
            byte[] zip = null;
            if (withFile)
            {
                using (var buffer = new MemoryStream())
                {
                    using (var archive = new ZipArchive(buffer, ZipArchiveMode.Create))
                    using (var image = new StreamWriter(archive.CreateEntry("forceband-" + version + ".bin").Open(), Encoding.ASCII))
                    {
                        image.Write("firmware image " + version);
                    }

                    zip = buffer.ToArray();
                }
            }

            lock (_zips)
            {
                _latest = version;
                _zips[version] = zip;
            }

            return zip;
        }

        protected override Response Handle(Request request)
        {
            lock (_zips)
            {
                if (request.Method != "GET")
                {
                    return new Response(405, "Error: method not allowed", "text/plain");
                }

                if (request.Path == CurrentPath)
                {
                    return _latest == null
                        ? new Response(404, "{\"error\":\"no firmware published\"}")
                        : new Response(200, "{\"version\":\"" + _latest + "\",\"path\":\"" + ZipUrl(_latest) + "\"}");
                }

                foreach (var zip in _zips)
                {
                    if (request.Path == new System.Uri(ZipUrl(zip.Key)).AbsolutePath && zip.Value != null)
                    {
                        return new Response(200, zip.Value, "application/zip");
                    }
                }

                return new Response(404, "Error: no such firmware file", "text/plain");
            }
        }

        private string ZipUrl(string version)
        {
            return Url + "v1/firmware/forceband/files/forceband-" + version + ".zip";
        }
    }
}
