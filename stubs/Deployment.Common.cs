// Stands in for BrariVan.Deployment.Common: the product's deployment values, read from the configuration store.
namespace BrariVan.Deployment.Common
{
    /// <summary>
    /// Product deployment settings.
    /// </summary>
    public class DeploymentValues
    {
        /// <summary>Constructor.</summary>
        public DeploymentValues(string serverHostName, string supportURL)
        {
            ServerHostName = serverHostName;
            SupportURL = supportURL;
        }

        /// <summary>Host name of the product's server.</summary>
        public string ServerHostName { get; private set; }

        /// <summary>Address of the support site.</summary>
        public string SupportURL { get; private set; }
    }
}
