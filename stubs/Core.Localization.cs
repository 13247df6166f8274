// Stands in for BrariVan.Core.Localization: labels from the XML file named by the BrariVan.LabelsFile setting.
using System.Collections.Generic;
using System.Xml.Linq;

namespace BrariVan.Core.Localization
{
    /// <summary>
    /// Label localizer by label id.
    /// </summary>
    public interface ILocalizer
    {
        /// <summary>The label, or "Undefined".</summary>
        string this[int labelId] { get; }

        /// <summary>The label, or "Undefined".</summary>
        string GetLabelLocalized(int labelId);

        /// <summary>The label, or the default text.</summary>
        string GetLabelLocalized(int labelId, string defaultText);
    }

    /// <summary>
    /// Entry point of localization.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// A localizer over the labels file; without the setting every label is missing.
        /// </summary>
        public static ILocalizer GetDefaultLocalizer()
        {
            Dictionary<int, string> labels = new Dictionary<int, string>();
            if (Settings.Get("BrariVan.LabelsFile") != null)
            {
                foreach (XElement label in XDocument.Load(Settings.GetFile("BrariVan.LabelsFile")).Root.Elements("label"))
                {
                    labels[(int)label.Attribute("id")] = label.Value;
                }
            }
            return new LabelsLocalizer(labels);
        }

        private sealed class LabelsLocalizer : ILocalizer
        {
            private const string UndefinedLabel = "Undefined";

            private readonly Dictionary<int, string> _labels;

            public LabelsLocalizer(Dictionary<int, string> labels)
            {
                _labels = labels;
            }

            public string this[int labelId]
            {
                get { return GetLabelLocalized(labelId); }
            }

            public string GetLabelLocalized(int labelId)
            {
                return GetLabelLocalized(labelId, UndefinedLabel);
            }

            public string GetLabelLocalized(int labelId, string defaultText)
            {
                string label;
                return _labels.TryGetValue(labelId, out label) ? label : defaultText;
            }
        }
    }
}
