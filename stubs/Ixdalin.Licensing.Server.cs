// Stand-in for the maker's Ixdalin.Licensing.Server library, which is not to be had here.
// A licence file "<licence id>.lic", anywhere below the repository, holds the lines "ID=...", "Name=..." and "Type=..."
// (1 base, 2 optional, 3 upgrade licence). An activation record, the file named after the licence id at the top of the
// repository, holds "Status=<code>" and "ExpiryDate=<yyyy-MM-dd or unlimited>".
// The licence check itself is not rebuilt: Activate refuses every key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Ixdalin.Licensing.Server
{
    public class LicenseStatus
    {
        public string ID;
        public string name;
        public int type;
        public int licStatus;
        public DateTime expiryDate;
    }

    public class ActivationInfos
    {
        public ActivationInfos(string id, int factor, string path, int type)
        {
            ID = id;
            Factor = factor;
            Type = type;
        }

        public string ID { get; }

        public int Factor { get; }

        public int Type { get; }
    }

    public interface IActivationManager
    {
        string ComputerSignature { get; }

        bool Activate(byte[] activationKey, List<ActivationInfos> activationInfos);
    }

    public sealed class ActivationManager : IActivationManager
    {
        private string repositoryPath;

        public static ActivationManager Instance { get; } = new ActivationManager();

        public string RepositoryPath
        {
            get { return repositoryPath; }
            set
            {
                repositoryPath = value;
                SupportedFeatureService.Instance.LoadLicenseFiles();
            }
        }

        public List<LicenseStatus> AvailableLicenses => SupportedFeatureService.Instance.Licenses;

        public List<LicenseStatus> PendingValidateActivatedLicenses =>
            AvailableLicenses.Select(license => Path.Combine(RepositoryPath, license.ID)).Where(File.Exists).Select(ReadActivationRecord).ToList();

        public string ComputerSignature
        {
            get
            {
                var machine = string.Join("|", Environment.MachineName, Environment.OSVersion, Environment.ProcessorCount);
                using (var sha = SHA256.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(machine))).Replace("-", string.Empty);
            }
        }

        // The licence check stays with the maker: no key is accepted and no record is written.
        public bool Activate(byte[] activationKey, List<ActivationInfos> activationInfos) => false;

        private static LicenseStatus ReadActivationRecord(string file)
        {
            var values = RecordText.Read(File.ReadAllText(file), file, "Status", "ExpiryDate");
            return new LicenseStatus
            {
                ID = Path.GetFileName(file),
                licStatus = int.Parse(values[0], CultureInfo.InvariantCulture),
                expiryDate = values[1] == "unlimited" ? DateTime.MaxValue : DateTime.ParseExact(values[1], "yyyy-MM-dd", CultureInfo.InvariantCulture)
            };
        }
    }

    public sealed class ImportFeatureManager
    {
        public static ImportFeatureManager Instance { get; } = new ImportFeatureManager();

        public string LicenseSource { get; set; }

        public void Import(byte[] license)
        {
            var status = SupportedFeatureService.ReadLicense(Encoding.UTF8.GetString(license), "the imported data");
            Directory.CreateDirectory(LicenseSource);
            File.WriteAllBytes(Path.Combine(LicenseSource, status.ID + SupportedFeatureService.LicenseFileExtension), license);
        }
    }

    public sealed class SupportedFeatureService
    {
        internal const string LicenseFileExtension = ".lic";

        public static SupportedFeatureService Instance { get; } = new SupportedFeatureService();

        internal List<LicenseStatus> Licenses { get; private set; } = new List<LicenseStatus>();

        public void LoadLicenseFiles()
        {
            var repository = ActivationManager.Instance.RepositoryPath;
            Licenses = string.IsNullOrEmpty(repository) || !Directory.Exists(repository)
                ? new List<LicenseStatus>()
                : Directory.GetFiles(repository, "*" + LicenseFileExtension, SearchOption.AllDirectories)
                    .Select(file => ReadLicense(File.ReadAllText(file), file)).ToList();
        }

        internal static LicenseStatus ReadLicense(string text, string source)
        {
            var values = RecordText.Read(text, source, "ID", "Name", "Type");
            return new LicenseStatus { ID = values[0], name = values[1], type = int.Parse(values[2], CultureInfo.InvariantCulture) };
        }
    }

    internal static class RecordText
    {
        // The values of the given keys in the "Key=Value" lines of a licence file or an activation record.
        internal static string[] Read(string text, string source, params string[] keys)
        {
            var values = new Dictionary<string, string>();
            foreach (var line in text.Split('\n'))
            {
                var separator = line.IndexOf('=');
                if (separator > 0) values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }

            return keys.Select(key => values.TryGetValue(key, out var value)
                ? value
                : throw new InvalidDataException(string.Format("{0} has no line \"{1}=\".", source, key))).ToArray();
        }
    }
}
