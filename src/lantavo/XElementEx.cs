/*
 * Runs an XPath query relative to an element and returns the first matching element's text,
 * falling back to a default when nothing matches.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace lantavo
{
    static public class XElementEx
    {
        static public string PathValue(this XElement node, string path, string defaultValue)
        {
            var element = node.XPathSelectElement(path);
            if (element == null)
            {
                return defaultValue;
            }
            else
            {
                return element.Value;
            }
        }

        /// <summary>
        /// Also falls back to the default when the text is not an integer, so "abc" or empty text
        /// gives defaultValue, not 0.
        /// </summary>
        static public int PathValue(this XElement node, string path, int defaultValue)
        {
            var element = node.XPathSelectElement(path);
            if (element == null)
            {
                return defaultValue;
            }
            else
            {
                int valueOut = 0;

                if (int.TryParse(element.Value, out valueOut))
                    return valueOut;
                else
                    return defaultValue;
            }
        }

        /// <summary>
        /// Works like the string overload with an empty default.
        /// </summary>
        static public string PathValue(this XElement node, string path)
        {
            var element = node.XPathSelectElement(path);
            if (element == null)
            {
                return string.Empty;
            }
            else
            {
                return element.Value;
            }
        }

    }
}
