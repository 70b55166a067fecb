using System.IO;
using System.Net;
using System.Xml;

namespace XmlUtilities
{
    /// <summary>
    /// A position in an XML document. The plain moves (FirstChild, NextSibling) return a new Xml or
    /// null; the moves ending in 2 move this object.
    /// </summary>
    public class Xml
    {
        private XmlNode _node;

        public Xml()
        {
        }

        private Xml(XmlNode node)
        {
            _node = node;
        }

        private static Xml At(XmlNode node)
        {
            return node == null ? null : new Xml(node);
        }

        private static XmlNode NextElement(XmlNode node)
        {
            while (node != null && node.NodeType != XmlNodeType.Element)
                node = node.NextSibling;
            return node;
        }

        /// <summary>
        /// Loads the file and stands on its root element.
        /// </summary>
        public void LoadXmlFile(string path)
        {
            XmlDocument document = new XmlDocument();
            using (FileStream stream = File.OpenRead(path))
                document.Load(stream);
            _node = document.DocumentElement;
        }

        public Xml FirstChild()
        {
            return At(NextElement(_node.FirstChild));
        }

        public Xml NextSibling()
        {
            return At(NextElement(_node.NextSibling));
        }

        public void FirstChild2()
        {
            _node = NextElement(_node.FirstChild) ?? _node;
        }

        public void LastChild2()
        {
            for (XmlNode child = _node.LastChild; child != null; child = child.PreviousSibling)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    _node = child;
                    return;
                }
            }
        }

        public void GetParent2()
        {
            if (_node.ParentNode is XmlElement)
                _node = _node.ParentNode;
        }

        /// <summary>
        /// The text of the first child element named tag, "" when there is none.
        /// </summary>
        public string GetChildContent(string tag)
        {
            for (XmlNode child = NextElement(_node.FirstChild); child != null; child = NextElement(child.NextSibling))
            {
                if (child.Name == tag)
                    return child.InnerText.Trim();
            }
            return "";
        }

        /// <summary>
        /// The first record from here on, this one or a following sibling, whose child tag holds
        /// value; null when none does.
        /// </summary>
        public Xml FindNextRecord(string tag, string value)
        {
            for (Xml record = this; record != null; record = record.NextSibling())
            {
                if (record.GetChildContent(tag) == value)
                    return record;
            }
            return null;
        }

        /// <summary>
        /// Moves xml to the first element below it named tag whose text is value; when there is
        /// none, xml stays where it was and the answer is false.
        /// </summary>
        public bool SearchForContent2(Xml xml, string tag, string value)
        {
            foreach (XmlNode node in xml._node.SelectNodes(".//*"))
            {
                if (node.Name == tag && node.InnerText.Trim() == value)
                {
                    xml._node = node;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The document an HTTP GET of url returns, standing on its root element; null when there
        /// is none.
        /// </summary>
        public Xml HttpGet(string url)
        {
            XmlDocument document = new XmlDocument();
            using (WebClient client = new WebClient())
            {
                document.LoadXml(client.DownloadString(url));
            }
            return At(document.DocumentElement);
        }
    }
}
