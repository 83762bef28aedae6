// Stand-in for LegacyWrapperClient's configuration: the architecture of the helper that hosts the legacy library.
namespace LegacyWrapperClient.Architecture
{
    /// <summary>
    /// The builder holds a target architecture, X86 until TargetArchitecture changes it; Build
    /// returns it as an IWrapperConfig.
    /// </summary>
    public enum TargetArchitecture
    {
        X86,
        Amd64
    }
}

namespace LegacyWrapperClient.Configuration
{
    using LegacyWrapperClient.Architecture;

    public interface IWrapperConfig
    {
        TargetArchitecture TargetArchitecture { get; }
    }

    public class WrapperConfigBuilder
    {
        private TargetArchitecture _architecture = Architecture.TargetArchitecture.X86;

        public static WrapperConfigBuilder Create()
        {
            return new WrapperConfigBuilder();
        }

        public WrapperConfigBuilder TargetArchitecture(TargetArchitecture architecture)
        {
            _architecture = architecture;
            return this;
        }

        public IWrapperConfig Build()
        {
            return new WrapperConfig { TargetArchitecture = _architecture };
        }

        private class WrapperConfig : IWrapperConfig
        {
            public TargetArchitecture TargetArchitecture { get; set; }
        }
    }
}
