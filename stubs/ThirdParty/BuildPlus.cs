// Stand-in for the BuildPlus build-versioning package: a build record with its version and release notes.
using System;

namespace BuildPlus
{
    [Serializable]
    public class Build
    {
        public int major;
        public int minor;
        public int build;
        public string releaseNotes = "";

        public BuildVersion CurrentVersion => new BuildVersion(major, minor, build);
    }

    public struct BuildVersion
    {
        public readonly int Major, Minor, Build;
        public BuildVersion(int major, int minor, int build) { Major = major; Minor = minor; Build = build; }
        public override string ToString() => Major + "." + Minor + "." + Build;
    }
}
