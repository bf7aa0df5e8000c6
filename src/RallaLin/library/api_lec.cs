using System;
using System.IO;

namespace RallaLin.library
{
    /// <summary>
    /// Accès à l'API de lecture de la carte Vitale : libellés des codes de ses tables.
    /// Les tables sont lues dans le fichier api_lec.ini placé à côté de cette bibliothèque :
    /// une section par table ("[TABLE_QUALITE]", ...), une ligne "code=libellé" par code.
    /// CodeBase (et non Location) : un hôte qui copie les assemblies ailleurs (shadow copy) n'y copie pas ce fichier.
    /// </summary>
    public class api_lec
    {
        public enum apiLec_Tables
        {
            TABLE_QUALITE,
            TABLE_REGIME,
            TABLE_CAISSE,
            TABLE_GESTION,
            TABLE_DIVERS,
            TABLE_SERVAMO
        }

        private string _tablesFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(api_lec).Assembly.CodeBase).LocalPath), "api_lec.ini");

        /// <summary>
        /// récupère le libellé d'un code dans une table ; chaine vide pour un code inconnu
        /// </summary>
        /// <param name="table">table de l'API de lecture</param>
        /// <param name="valueKey">code recherché</param>
        /// <returns>libellé du code</returns>
        public string DicoValue(apiLec_Tables table, string valueKey)
        {
            string section = string.Empty;

            foreach (string line in File.ReadAllLines(_tablesFile))
            {
                if (line.StartsWith("["))
                    section = line.Trim().Trim('[', ']');
                else if (section == table.ToString() && line.StartsWith(valueKey + "="))
                    return line.Substring(valueKey.Length + 1);
            }
            return string.Empty;
        }
    }
}
