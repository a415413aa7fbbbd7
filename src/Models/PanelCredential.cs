using System;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    /// <summary>
    /// The panel credential.
    /// </summary>
    public class PanelCredential : IEquatable<PanelCredential>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelCredential"/> class.
        /// </summary>
        /// <param name="panelId">
        /// The panel id.
        /// </param>
        /// <param name="panelName">
        /// The panel name.
        /// </param>
        /// <param name="panelDivision">
        /// The panel division.
        /// </param>
        /// <param name="ipAddress">
        /// The IP address.
        /// </param>
        /// <param name="port">
        /// The port.
        /// </param>
        /// <param name="passCode">
        /// The pass code.
        /// </param>
        /// <param name="productId">
        /// The product id.
        /// </param>
        public PanelCredential(
            string panelId,
            string panelName,
            string panelDivision,
            string ipAddress,
            int port,
            string passCode,
            string productId)
        {
            // Every string field must be non-empty. Port is not checked, so zero or negative
            // values are accepted.
            if (string.IsNullOrEmpty(panelId))
            {
                throw new ArgumentNullException(nameof(panelId));
            }

            if (string.IsNullOrEmpty(panelName))
            {
                throw new ArgumentNullException(nameof(panelName));
            }

            if (string.IsNullOrEmpty(panelDivision))
            {
                throw new ArgumentNullException(nameof(panelDivision));
            }

            if (string.IsNullOrEmpty(ipAddress))
            {
                throw new ArgumentNullException(nameof(ipAddress));
            }

            if (string.IsNullOrEmpty(passCode))
            {
                throw new ArgumentNullException(nameof(passCode));
            }

            if (string.IsNullOrEmpty(productId))
            {
                throw new ArgumentNullException(nameof(productId));
            }

            PanelId = panelId;
            PanelName = panelName;
            PanelDivision = panelDivision;
            IpAddress = ipAddress;
            Port = port;
            PassCode = passCode;
            ProductId = productId;
        }

        /// <summary>
        /// Gets the panel id.
        /// </summary>
        public string PanelId { get; }

        /// <summary>
        /// Gets the panel name.
        /// </summary>
        public string PanelName { get; }

        /// <summary>
        /// Gets the panel division.
        /// </summary>
        public string PanelDivision { get; }

        /// <summary>
        /// Gets the ip address.
        /// </summary>
        public string IpAddress { get; }

        /// <summary>
        /// Gets the port number.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Gets the pass code.
        /// </summary>
        public string PassCode { get; }

        /// <summary>
        /// Gets the product id.
        /// </summary>
        public string ProductId { get; }

        /// <inheritdoc />
        public bool Equals(PanelCredential other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality compares all seven fields with ordinal, case-sensitive string comparison.
            return PanelId == other.PanelId
                && PanelName == other.PanelName
                && PanelDivision == other.PanelDivision
                && IpAddress == other.IpAddress
                && Port == other.Port
                && PassCode == other.PassCode
                && ProductId == other.ProductId;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type match, so an instance of a subclass never equals a base instance.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            return Equals((PanelCredential)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // PanelName is left out of the hash. This is still consistent with Equals, because
            // objects that are equal share all hashed fields. Credentials differing only in name
            // collide.
            return HashCode.Combine(PanelId, PanelDivision, IpAddress, Port, PassCode, ProductId);
        }
    }
}
