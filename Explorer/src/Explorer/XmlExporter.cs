/*
 * Writes the opened card's reader, ATR, name, serial, version and memory figures as child
 * elements, then an Applications element that lists each record's AID.
 */
using System.Linq;
using System.Xml;
using a;

namespace Explorer
{
    /// <summary>
    /// The opened card's summary and records as XML.
    /// </summary>
    public class XmlExporter
    {
        private readonly Document document;

        public XmlExporter(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Builds the element of the given name in the document and returns it.
        /// </summary>
        public XmlNode Build(string name, XmlDocument doc)
        {
            XmlElement root = doc.CreateElement(name);
            // The element becomes the document's root, so doc must not already have a root
            // element; XmlDocument rejects a second one.
            doc.AppendChild(root);
            Add(root, "Reader", document.ReaderName);
            Add(root, "ATR", document.ATR);
            Add(root, "Name", document.CardName);
            Add(root, "Serial", document.SerialNumber);
            // Joins the major and minor versions with a dot: 2 and 1 give "2.1".
            Add(root, "Version", document.getMajorVersion() + "." + document.getMinorVersion());
            Add(root, "FreeMemory", document.FreeMemory.ToString());
            Add(root, "TotalMemory", document.TotalMemory.ToString());
            XmlElement records = doc.CreateElement("Applications");
            // Lists the card's applications first, then the AIDs named only by key slots. Each
            // becomes an empty Application element with an AID attribute.
            foreach (ApplicationRecord record in document.GetApplications().Concat(document.GetKeySlotApplications()))
            {
                Add(records, "Application", string.Empty).SetAttribute("AID", record.AID);
            }
            root.AppendChild(records);
            return root;
        }

        private static XmlElement Add(XmlElement parent, string name, string value)
        {
            // The element is created through the parent's owner document, because XmlDocument will
            // not append a node that belongs to another document.
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = value;
            parent.AppendChild(element);
            return element;
        }
    }
}
