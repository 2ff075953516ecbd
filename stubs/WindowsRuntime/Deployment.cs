// Stand-in for the Windows Runtime's Windows.Management.Deployment.PackageManager and for the
// package deployment service behind it, which do not run under Mono: only what PackageHelper uses.
// Registered packages are recorded in a file, WINDOWS_PACKAGE_STORE or else
// <LocalApplicationData>/WindowsPackageStore/packages.txt, one "full name, name, external location"
// line each, tab-separated.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.ApplicationModel;
using Windows.Foundation;

namespace Windows.Management.Deployment
{
    public sealed class AddPackageOptions
    {
        public Uri ExternalLocationUri { get; set; }
    }

    public sealed class DeploymentResult
    {
        internal DeploymentResult(string errorText)
        {
            ErrorText = errorText;
        }

        public string ErrorText { get; }
    }

    public struct DeploymentProgress
    {
    }

    public sealed class PackageManager
    {
        private static readonly object storeLock = new object();

        /// <summary>
        /// The real PackageManager installs and registers the package. This stub only reads the
        /// manifest identity and rewrites one store line; no files are deployed and no progress is
        /// ever reported.
        /// </summary>
        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> AddPackageByUriAsync(Uri packageUri, AddPackageOptions options)
        {
            return new DeploymentOperation(() =>
            {
                XElement identity = ReadIdentity(packageUri.LocalPath);
                string name = (string)identity.Attribute("Name");
                // The resource id part of the full name is always empty here, even when the
                // manifest's Identity element has a ResourceId.
                string fullName = string.Join("_", name, (string)identity.Attribute("Version"),
                    (string)identity.Attribute("ProcessorArchitecture") ?? "neutral", string.Empty,
                    GetPublisherId((string)identity.Attribute("Publisher") ?? string.Empty));
                string externalLocation = options?.ExternalLocationUri?.LocalPath ?? string.Empty;

                lock (storeLock)
                {
                    List<Package> packages = ReadStore().Where(item => item.Id.FullName != fullName).ToList();
                    packages.Add(new Package(new PackageId(name, fullName), externalLocation));
                    WriteStore(packages);
                }
            });
        }

        /// <summary>
        /// Returns every package in the stub's store. There is no check for the administrator
        /// rights that the real method requires.
        /// </summary>
        public IEnumerable<Package> FindPackages()
        {
            lock (storeLock)
            {
                return ReadStore();
            }
        }

        /// <summary>
        /// The store belongs to the user who runs this, so every user id gives the same packages.
        /// </summary>
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId)
        {
            return FindPackages();
        }

        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> RemovePackageAsync(string packageFullName)
        {
            return new DeploymentOperation(() =>
            {
                lock (storeLock)
                {
                    List<Package> packages = ReadStore();
                    if (packages.RemoveAll(item => item.Id.FullName == packageFullName) == 0)
                    {
                        throw new InvalidOperationException("The package is not registered: " + packageFullName);
                    }

                    WriteStore(packages);
                }
            });
        }

        private static XElement ReadIdentity(string packagePath)
        {
            if (!File.Exists(packagePath))
            {
                throw new FileNotFoundException("The package file does not exist: " + packagePath, packagePath);
            }

            // Any zip that holds an AppxManifest.xml is accepted. The package signature is not
            // checked, as Windows would check it.
            using (ZipArchive archive = new ZipArchive(File.OpenRead(packagePath), ZipArchiveMode.Read))
            {
                ZipArchiveEntry manifest = archive.GetEntry("AppxManifest.xml");
                if (manifest == null)
                {
                    throw new InvalidDataException("The package holds no AppxManifest.xml: " + packagePath);
                }

                using (Stream stream = manifest.Open())
                {
                    XElement identity = XDocument.Load(stream).Root?.Elements().FirstOrDefault(item => item.Name.LocalName == "Identity");
                    if (identity?.Attribute("Name") == null || identity.Attribute("Version") == null)
                    {
                        throw new InvalidDataException("The manifest has no package identity: " + packagePath);
                    }

                    return identity;
                }
            }
        }

        // The publisher id of a package full name: the first 64 bits of the SHA-256 of the
        // publisher (UTF-16), in 13 base32 characters.
        private static string GetPublisherId(string publisher)
        {
            const string alphabet = "0123456789abcdefghjkmnpqrstvwxyz";
            byte[] hash;
            using (SHA256 sha256 = SHA256.Create())
            {
                hash = sha256.ComputeHash(Encoding.Unicode.GetBytes(publisher));
            }

            ulong bits = 0;
            for (int i = 0; i < 8; i++)
            {
                bits = (bits << 8) | hash[i];
            }

            var id = new StringBuilder(13);
            for (int i = 0; i < 13; i++)
            {
                id.Append(alphabet[(int)((i < 12 ? bits >> (59 - 5 * i) : bits << 1) & 31)]);
            }

            return id.ToString();
        }

        private static string StorePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("WINDOWS_PACKAGE_STORE");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowsPackageStore", "packages.txt")
                    : path;
            }
        }

        private static List<Package> ReadStore()
        {
            var packages = new List<Package>();
            string storePath = StorePath;
            if (File.Exists(storePath))
            {
                foreach (string line in File.ReadAllLines(storePath))
                {
                    string[] fields = line.Split('\t');
                    if (fields.Length == 3)
                    {
                        packages.Add(new Package(new PackageId(fields[1], fields[0]), fields[2]));
                    }
                }
            }

            return packages;
        }

        private static void WriteStore(List<Package> packages)
        {
            string storePath = StorePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storePath)));
            File.WriteAllLines(storePath, packages.Select(item => string.Join("\t", item.Id.FullName, item.Id.Name, item.EffectiveExternalPath)));
        }
    }

    /// <summary>
    /// A deployment step that runs in the background; when the step throws, the operation ends in
    /// Error with the reason as the result's ErrorText.
    /// </summary>
    internal sealed class DeploymentOperation : IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress>
    {
        private readonly object sync = new object();
        private AsyncOperationWithProgressCompletedHandler<DeploymentResult, DeploymentProgress> completed;
        private DeploymentResult results;

        public DeploymentOperation(Action step)
        {
            Task.Run(() =>
            {
                AsyncStatus status = AsyncStatus.Completed;
                try
                {
                    step();
                    results = new DeploymentResult(string.Empty);
                }
                catch (Exception ex)
                {
                    ErrorCode = ex;
                    results = new DeploymentResult(ex.Message);
                    status = AsyncStatus.Error;
                }

                AsyncOperationWithProgressCompletedHandler<DeploymentResult, DeploymentProgress> handler;
                lock (sync)
                {
                    Status = status;
                    handler = completed;
                }

                handler?.Invoke(this, status);
            });
        }

        public AsyncOperationWithProgressCompletedHandler<DeploymentResult, DeploymentProgress> Completed
        {
            get { return completed; }
            // In the Windows Runtime, setting Completed a second time fails. This stub just
            // replaces the handler.
            set
            {
                bool ended;
                lock (sync)
                {
                    completed = value;
                    ended = Status != AsyncStatus.Started;
                }

                if (ended)
                {
                    value?.Invoke(this, Status);
                }
            }
        }

        public AsyncStatus Status { get; private set; }

        public Exception ErrorCode { get; private set; }

        /// <summary>
        /// While the operation is still Started, this returns null. The Windows Runtime throws for
        /// an operation that has not ended.
        /// </summary>
        public DeploymentResult GetResults()
        {
            if (Status == AsyncStatus.Error)
            {
                throw ErrorCode;
            }

            return results;
        }
    }
}
