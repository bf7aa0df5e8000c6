using System;
using System.Collections.Generic;

namespace lantavo
{
    /// <summary>
    /// Fichier INI en mémoire : des sections "[NOM]" suivies de lignes "clé=valeur".
    /// Sections et clés sont lues sans tenir compte de la casse, comme dans un fichier INI.
    /// </summary>
    public class CMemIni
    {
        private Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Charge un texte INI (lignes séparées par "\r\n" ou "\n").
        /// </summary>
        /// <param name="text">texte INI</param>
        /// <param name="append">false : remplace le contenu courant ; true : s'ajoute au contenu courant</param>
        public void LoadFromString(string text, bool append)
        {
            if (!append)
                sections.Clear();

            // The value is everything after the first '=', kept whole ("a=b^c&d" gives "b^c&d").
            // A key given twice in a section keeps its last value. Lines before the first section
            // and lines with no '=' are ignored.
            Dictionary<string, string> section = null;
            foreach (string textLine in text.Split('\n'))
            {
                string line = textLine.TrimEnd('\r');
                string name = line.Trim();
                int position = line.IndexOf('=');

                if (name.StartsWith("[") && name.EndsWith("]"))
                {
                    name = name.Substring(1, name.Length - 2).Trim();
                    if (!sections.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        sections.Add(name, section);
                    }
                }
                else if (section != null && position > 0)
                {
                    section[line.Substring(0, position).Trim()] = line.Substring(position + 1);
                }
            }
        }

        /// <summary>
        /// Valeur d'une clé, ou une chaine vide si la section ou la clé n'existe pas.
        /// </summary>
        public string GetKeyValue(string section, string key)
        {
            Dictionary<string, string> keys;
            string value;

            if (sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
                return value;
            else
                return string.Empty;
        }
    }
}
