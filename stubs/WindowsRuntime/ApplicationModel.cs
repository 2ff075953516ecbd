// Stand-in for the Windows Runtime's Windows.ApplicationModel package identity: only what
// PackageHelper uses.
namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        internal Package(PackageId id, string externalLocation)
        {
            Id = id;
            EffectiveExternalPath = externalLocation;
        }

        public PackageId Id { get; }

        /// <summary>
        /// The folder that a sparse package was registered with.
        /// </summary>
        public string EffectiveExternalPath { get; }
    }

    public sealed class PackageId
    {
        internal PackageId(string name, string fullName)
        {
            Name = name;
            FullName = fullName;
        }

        public string Name { get; }

        public string FullName { get; }
    }
}
