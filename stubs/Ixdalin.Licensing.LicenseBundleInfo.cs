// Stand-in for the maker's Ixdalin.Licensing.LicenseBundleInfo library, which is not to be had here.
// A bundle info file is plain text: a line "[application tag]" opens the part of one application,
// and each line "licence id=count" below it names a licence of the bundle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Ixdalin.Licensing.LicenseBundleInfo
{
    public class BundleInfo
    {
        private readonly List<KeyValuePair<string, long>> bundleInfoList = new List<KeyValuePair<string, long>>();

        public BundleInfo(string fileName, string applicationTag)
        {
            string section = null;
            foreach (var rawLine in File.ReadAllLines(fileName))
            {
                var line = rawLine.Trim();
                if (line.Length == 0) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                if (section != applicationTag) continue;

                var parts = line.Split('=');
                if (parts.Length != 2) throw new FormatException("A bundle info line is not \"licence id=count\": " + line);
                bundleInfoList.Add(new KeyValuePair<string, long>(parts[0].Trim(), long.Parse(parts[1].Trim(), CultureInfo.InvariantCulture)));
            }
        }

        public List<KeyValuePair<string, long>> GetBundleInfoList() => bundleInfoList;
    }
}
