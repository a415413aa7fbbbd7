// Stand-ins for the host platform's shared types: the product ids the panel SDK knows (neutral
// names of this stand-in's own), and the cryptography and transport types that the module
// registers for the SDK.
namespace Ixdalin.Core.Enumerations
{
    public enum ProductIds { CompactPanel, StandardPanel, EnterprisePanel }
}

namespace Ixdalin.Cryptography.Interfaces
{
    public interface ICryptographer
    {
    }
}

namespace Ixdalin.Cryptography
{
    public class AesCrypto : Interfaces.ICryptographer
    {
    }
}

namespace Ixdalin.TransportProvider
{
    public interface ITransportProviderFactory
    {
    }

    public class TransportProviderFactory : ITransportProviderFactory
    {
    }
}
