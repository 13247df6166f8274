// Stands in for BrariVan.Core.Configuration: a configuration store in the XML file named by the
// BrariVan.ConfigurationFile setting, product version, cache settings and configuration errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BrariVan.Deployment.Common;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// Product version number.
    /// </summary>
    public class ProductVersion
    {
        private readonly Version _version;

        /// <summary>Constructor.</summary>
        public ProductVersion(int major, int minor, int build, int revision)
        {
            _version = new Version(major, minor, build, revision);
        }

        /// <summary>The version of the running program (entry assembly).</summary>
        public static ProductVersion Instance
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                Version version = entry == null ? new Version(0, 0, 0, 0) : entry.GetName().Version;
                return new ProductVersion(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
            }
        }

        /// <summary>Major number.</summary>
        public int MajorNumber
        {
            get { return _version.Major; }
        }

        /// <summary>major.minor.build.revision</summary>
        public override string ToString()
        {
            return _version.ToString();
        }
    }

    /// <summary>
    /// Client cache settings.
    /// </summary>
    public static class CacheConfigurationValues
    {
        /// <summary>
        /// BrariVan.ClientDataCacheRoot, default the local application-data folder + BrariVan/Cache.
        /// </summary>
        public static string ClientDataCacheRootPath
        {
            get
            {
                return Settings.Get("BrariVan.ClientDataCacheRoot") != null ? Settings.GetPath("BrariVan.ClientDataCacheRoot") :
                    Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrariVan"), "Cache");
            }
        }
    }

    /// <summary>
    /// Error codes for configuration.
    /// </summary>
    public sealed class ConfigurationErrorCode : ErrorCode
    {
        private ConfigurationErrorCode(string code) : base(code)
        {
        }

        /// <summary>Invalid configuration section.</summary>
        [DefaultErrorMessage("Invalid configuration section: {0}")]
        public static readonly ConfigurationErrorCode InvalidConfigurationSection = new ConfigurationErrorCode("Configuration.001");
    }

    /// <summary>
    /// Configuration error.
    /// </summary>
    [Serializable]
    public class ConfigurationException : BaseException
    {
        /// <summary>Constructor.</summary>
        public ConfigurationException(ErrorCode code, params object[] parameters) : base(code, parameters)
        {
        }

        /// <summary>Serialization constructor.</summary>
        protected ConfigurationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Where a top-level section of the store lives.
    /// </summary>
    public class ConfigurationLocator
    {
        internal ConfigurationLocator(string sectionName)
        {
            SectionName = sectionName;
        }

        internal string SectionName { get; private set; }
    }

    /// <summary>
    /// Builds locators.
    /// </summary>
    public static class ConfigurationLocatorFactory
    {
        /// <summary>Locator of the add-in configuration's top-level section.</summary>
        public static ConfigurationLocator GetAddInConfigurationLocator(string sectionName)
        {
            return new ConfigurationLocator(sectionName);
        }

        /// <summary>Locator of a client configuration's top-level section.</summary>
        public static ConfigurationLocator GetRampConfigurationLocator(string sectionName)
        {
            return new ConfigurationLocator(sectionName);
        }
    }

    /// <summary>
    /// Builds configuration store sessions.
    /// </summary>
    public static class ConfigurationFactory
    {
        /// <summary>A configuration over the store file.</summary>
        public static Configuration GetInstance()
        {
            return new Configuration(Settings.GetFile("BrariVan.ConfigurationFile"));
        }
    }

    /// <summary>
    /// Configuration store session over the XML file.
    /// </summary>
    public class Configuration : IDisposable
    {
        private const string DeploymentSectionName = "BrariVan.Deployment";

        private readonly string _path;
        private readonly XDocument _document;

        internal Configuration(string path)
        {
            _path = path;
            _document = XDocument.Load(path);
        }

        /// <summary>The top-level section, or null.</summary>
        public ConfigurationSection GetRootSection(ConfigurationLocator locator)
        {
            XElement element = FindRoot(locator.SectionName);
            return element == null ? null : new ConfigurationSection(element, null);
        }

        /// <summary>Replaces the top-level section and saves the file.</summary>
        public void SetSection(ConfigurationLocator locator, ConfigurationSection section)
        {
            XElement replacement = new XElement(section.Element);
            replacement.SetAttributeValue("name", locator.SectionName);
            ConfigurationSection.ReplaceOrAdd(_document.Root, replacement);
            _document.Save(_path);
        }

        /// <summary>Deployment values from the BrariVan.Deployment section.</summary>
        public DeploymentValues GetProductDeploymentValues()
        {
            ConfigurationSection section = GetRootSection(new ConfigurationLocator(DeploymentSectionName));
            if (section == null)
            {
                throw new ConfigurationException(ErrorCode.NoConfigurationValue, DeploymentSectionName);
            }
            return new DeploymentValues(section.GetStringParameterValue("ServerHostName"), section.GetStringParameterValue("SupportURL"));
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }

        private XElement FindRoot(string name)
        {
            return _document.Root.Elements("section").FirstOrDefault(e => (string)e.Attribute("name") == name);
        }
    }

    /// <summary>
    /// A configuration section: named parameters and subsections.
    /// </summary>
    public class ConfigurationSection
    {
        private readonly XElement _element;
        private readonly string _parentPath;

        /// <summary>
        /// A new, empty section.
        /// </summary>
        public ConfigurationSection(string name)
            : this(new XElement("section", new XAttribute("name", name)), null)
        {
        }

        internal ConfigurationSection(XElement element, string parentPath)
        {
            _element = element;
            _parentPath = parentPath;
        }

        internal XElement Element
        {
            get { return _element; }
        }

        /// <summary>Section name.</summary>
        public string Name
        {
            get { return (string)_element.Attribute("name"); }
        }

        /// <summary>Place in the store, e.g. Root/Child.</summary>
        public string Path
        {
            get { return _parentPath == null ? Name : _parentPath + "/" + Name; }
        }

        /// <summary>True for a top-level section and for each direct subsection of one.</summary>
        public bool IsRoot
        {
            get { return _parentPath == null || !_parentPath.Contains("/"); }
        }

        /// <summary>Subsections keyed by name.</summary>
        public ConfigurationSectionDictionary GetSubsections()
        {
            ConfigurationSectionDictionary subsections = new ConfigurationSectionDictionary();
            foreach (XElement child in _element.Elements("section"))
            {
                ConfigurationSection section = new ConfigurationSection(child, Path);
                subsections[section.Name] = section;
            }
            return subsections;
        }

        /// <summary>Parameters keyed by name.</summary>
        public ConfigurationParametersDictionary GetParameters()
        {
            ConfigurationParametersDictionary parameters = new ConfigurationParametersDictionary();
            foreach (XElement child in _element.Elements("parameter"))
            {
                ConfigurationParameter parameter = new ConfigurationParameter(child);
                parameters[parameter.Name] = parameter;
            }
            return parameters;
        }

        /// <summary>The parameter, or null.</summary>
        public ConfigurationParameter GetStringParameter(string name)
        {
            ConfigurationParameter parameter;
            return GetParameters().TryGetValue(name, out parameter) ? parameter : null;
        }

        /// <summary>The parameter's value, or null.</summary>
        public string GetStringParameterValue(string name)
        {
            ConfigurationParameter parameter = GetStringParameter(name);
            return parameter == null ? null : parameter.GetAttributeValue("value");
        }

        /// <summary>Replaces the subsection of the same name or adds it.</summary>
        public void SetSubsection(ConfigurationSection section)
        {
            ReplaceOrAdd(_element, new XElement(section.Element));
        }

        /// <summary>Replaces the child section named as the replacement, or adds it.</summary>
        internal static void ReplaceOrAdd(XElement parent, XElement replacement)
        {
            XElement existing = parent.Elements("section").FirstOrDefault(e => (string)e.Attribute("name") == (string)replacement.Attribute("name"));
            if (existing == null)
            {
                parent.Add(replacement);
            }
            else
            {
                existing.ReplaceWith(replacement);
            }
        }
    }

    /// <summary>
    /// Subsections keyed by name.
    /// </summary>
    public class ConfigurationSectionDictionary : Dictionary<string, ConfigurationSection>
    {
    }

    /// <summary>
    /// Parameters keyed by name.
    /// </summary>
    public class ConfigurationParametersDictionary : Dictionary<string, ConfigurationParameter>
    {
    }

    /// <summary>
    /// A named parameter with attributes; its value is the attribute 'value'.
    /// </summary>
    public class ConfigurationParameter
    {
        private readonly XElement _element;

        internal ConfigurationParameter(XElement element)
        {
            _element = element;
        }

        /// <summary>Parameter name.</summary>
        public string Name
        {
            get { return (string)_element.Attribute("name"); }
        }

        /// <summary>The attribute's value, or null.</summary>
        public string GetAttributeValue(string attributeName)
        {
            return (string)_element.Attribute(attributeName);
        }
    }
}
