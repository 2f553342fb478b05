// Stand-in support (used by the adb and aapt stand-ins): reads a test APK, a zip holding a plain-text
// AndroidManifest.xml (real APKs hold binary XML) and the files the manifest names (icon).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace Stubs
{
    public class Apk
    {
        public string Package = "", VersionCode = "", VersionName = "", Label = "", Icon = "";
        public int MinSdk = 1;
        public List<string> Permissions = new List<string>();

        /// <summary>Throws when the file is not a zip or has no readable AndroidManifest.xml.</summary>
        public static Apk Read(string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                ZipArchiveEntry e = zip.GetEntry("AndroidManifest.xml");
                if (e == null) throw new InvalidDataException("no AndroidManifest.xml");
                XmlDocument doc = new XmlDocument();
                using (Stream s = e.Open()) doc.Load(s);
                Apk a = new Apk();
                XmlElement m = doc.DocumentElement;
                a.Package = Attr(m, "package");
                a.VersionCode = Attr(m, "versionCode");
                a.VersionName = Attr(m, "versionName");
                foreach (XmlNode n in m.ChildNodes)
                {
                    XmlElement c = n as XmlElement;
                    if (c == null) continue;
                    if (c.LocalName == "uses-sdk" && Attr(c, "minSdkVersion") != "") a.MinSdk = int.Parse(Attr(c, "minSdkVersion"));
                    if (c.LocalName == "uses-permission") a.Permissions.Add(Attr(c, "name"));
                    if (c.LocalName == "application") { a.Label = Attr(c, "label"); a.Icon = Attr(c, "icon"); }
                }
                return a;
            }
        }

        /// <summary>The bytes of one entry of the zip, or null.</summary>
        public static byte[] Entry(string path, string name)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                ZipArchiveEntry e = zip.GetEntry(name);
                if (e == null) return null;
                using (Stream s = e.Open()) { MemoryStream ms = new MemoryStream(); s.CopyTo(ms); return ms.ToArray(); }
            }
        }

        /// <summary>Attribute by local name, with or without the android: prefix.</summary>
        static string Attr(XmlElement e, string name)
        {
            foreach (XmlAttribute a in e.Attributes)
                if (a.LocalName == name) return a.Value;
            return "";
        }
    }
}
