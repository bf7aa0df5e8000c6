using System;
using System.IO;
using System.Text;
using GynDMP.DocumentRepositoryService;
using GynDMP.DocumentRegistryService;
using System.Text.RegularExpressions;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace GynDMP
{
    public partial class GynDMPClient
    {
        #region WS

        /******************************************************************/
        /* WS-DocumentRepository                                          */
        /******************************************************************/

        // Fonction pour télécharger le document par son unique id
        public bool dmpDownloadDoc(string insc, string repositoryUniqueId, string documentUniqueId, bool async)
        {
            this.INSC = insc;

            dmpResponseXML = string.Empty;
            dmpResponseResult = false;
            dmpResponseCode = string.Empty;
            dmpResponseMessage = string.Empty;
            this.dmpResponsePreFormatedData = string.Empty;
            
            dmpTransaction = "TD3_2";
            this.traceSuffixFile = string.Empty;
            TraceExtension.dmpClient = this;

            // On bloque le téléchargement d'un doc si on utilise une carte de test en production
            if ((vitaleEtat == "T") && (_runMode == DMPRunMode_Enum.dmpRunMode_Prod))
            {
                // On reset les infos de réponse
                dmpResponseXML = String.Empty;
                dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
                dmpResponseResult = false;
                this.dmpResponsePreFormatedData = String.Empty;
                return false;
            }
            else
            {

                if (this.documentRepositoryService == null)
                {
                    this.documentRepositoryService = new DocumentRepository_Service();
                    this.documentRepositoryService.Url = this._dmpWSUrl + "repository";
                    if ((this._authCertificate != null) && (this.documentRepositoryService.Url.StartsWith("https")))
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                        this.documentRepositoryService.ClientCertificates.Add(this._authCertificate);
                    }
                }

                this.documentRepositoryService.RequireMtom = true;


                // On défini l'entête du service et on affiche une erreur si ça echoue
                try
                {
                    headerGenerate(this.documentRepositoryService, insc, "urn:ihe:iti:2007:RetrieveDocumentSet");
                }
                catch (Exception e)
                {
                    this.dmpResponseMessage = "Erreur lors de création de l'en-tête : " + e.Message;
                    return false;
                }

                // On défini la requete qu'on va envoyer au serveur
                RetrieveDocumentSetRequestTypeDocumentRequest[] request = new RetrieveDocumentSetRequestTypeDocumentRequest[1];
                request[0] = new RetrieveDocumentSetRequestTypeDocumentRequest();
                request[0].RepositoryUniqueId = repositoryUniqueId;
                request[0].DocumentUniqueId = documentUniqueId;
                

                // Réponse du DMP à récupérer de manière synchrone
                RetrieveDocumentSetResponseType reponse = null;


                // On défini une reponse du service
                // Envoi de la requete de facon asynchrone si demandé. L'evenement se produira de manière asynchrone, mais la fonction aura envoyé la requete
                // Envoi de la requete de façon synchrone si demandé.
                try
                {
                    if (async)
                    {
                            this.documentRepositoryService.DocumentRepository_RetrieveDocumentSetCompleted -= dmpDownloadDocDone;
                            this.documentRepositoryService.DocumentRepository_RetrieveDocumentSetCompleted += dmpDownloadDocDone;
                            this.documentRepositoryService.DocumentRepository_RetrieveDocumentSetAsync(request);
                    }
                    else
                    {
                        // Stockage du résultat
                        reponse = this.documentRepositoryService.DocumentRepository_RetrieveDocumentSet(request);
                    }
                }

                catch (Exception e)
                {
                    // On poursuit le traitement synchrone uniquement dans le cas d'une erreur ayant planté l'envoi du XML. Dans tous les autres cas, l'erreur a été gérée précédemment
                    if (e.Message.StartsWith("Le client a trouvé 'multipart/related; type=\"application/xop+xml\";"))
                    {
                        dmpDownloadDocDone(null, new DocumentRepository_RetrieveDocumentSetCompletedEventArgs(new object[] { reponse }, null, false, null));
                        return this.dmpResponseResult;
                    }

                    this.dmpResponseMessage = e.Message;
                    return false;
                }


                // Si la fonction n'a pas été demandé de manière asynchrone, on poursuit ci dessous et on renvoi des valeurs synchrones
                if (async == true)
                {
                    return true;
                }
                else
                {
                    dmpDownloadDocDone(null, new DocumentRepository_RetrieveDocumentSetCompletedEventArgs(new object[] { reponse }, null, false, null));
                    return this.dmpResponseResult;
                }
            }
        }

        // Evenement déclenché par le service DMP lors du téléchargement d'un document
        private void dmpDownloadDocDone(object sender, DocumentRepository_RetrieveDocumentSetCompletedEventArgs e)
        {
            // Dans le cas où il y a une erreur de la part du serveur
            try
            {
                if (e.Error != null)
                {
                    if (this.dmpResponseXML.Length == 0)
                    {
                        this.dmpResponseCode = "ERROR";
                        this.dmpResponseMessage = e.Error.Message;
                        this.dmpResponseResult = false;

                        if (this.OnAsyncEndOfProcess != null) this.OnAsyncEndOfProcess(this, null);

                        return;
                    }
                    else
                    {
                        this.dmpResponseCode = "SUCCESS";
                        this.dmpResponseMessage = "Document téléchargé";
                    }
                }
            }

            // Dans le cas où il y a une erreur levée par le CLI du DMP
            catch (WebException web)
            {
                this.dmpResponseResult = false;
                this.dmpResponseMessage = web.Message;
                return;
            }

            // Dans le cas où il y a une erreur levée par le CLI du DMP
            catch (Exception ex)
            {
                this.dmpResponseResult = false;
                this.dmpResponseMessage = ex.Message;
                return;
            }


            // Si le téléchargement du document c'est bien passé
            // On rempli dmpResponseResult sur la réussite ou non de l'upload du document en B64 base-64Binary
            // On rempli dmpResponsePreFormatedData avec le B64 contenu dans le XML renvoyé par le DMP si demandé

            this.dmpResponseResult = true;

            // Récupérer le XML et parser seulement la partie nécessaire

            if (this.dmpResponseResult == true && this.preFormatResponseDataEnabled == true)
            {
                // Tentative d'extraction du B64 contenu dans le XML dans dmpResponsePreFormatedData
                try
                {
                    string beginSearch = "\" representation=\"B64\">";
                    string endSearch = "</text>";
                    int beginIndex = dmpResponseXML.IndexOf(beginSearch);
                    int endIndex = dmpResponseXML.IndexOf(endSearch, beginIndex + beginSearch.Length - 1);

                    this.dmpResponsePreFormatedData = dmpResponseXML.Substring(beginIndex + beginSearch.Length, endIndex - (beginIndex + beginSearch.Length));
                    if (dmpResponsePreFormatedData.Contains('\r') || dmpResponsePreFormatedData.Contains('\n'))
                        this.dmpResponsePreFormatedData = Regex.Replace(this.dmpResponsePreFormatedData, @"\r\n?|\n", String.Empty); // Enlever les sauts de ligne
                    if (this.dmpResponsePreFormatedData.Length % 4 > 0)
                        this.dmpResponsePreFormatedData = this.dmpResponsePreFormatedData.PadRight(this.dmpResponsePreFormatedData.Length + (4 - this.dmpResponsePreFormatedData.Length % 4), '='); // Compléter le B64 avec des = comme demandé par le DMP
                }
                catch (Exception ex)
                {
                    this.dmpResponseResult = false;
                    this.dmpResponseMessage = ex.Message;
                }
            }
            
            // Event pour être prévenu de la fin de l'asynchrone du téléchargement
            if (this.OnAsyncEndOfProcess != null) this.OnAsyncEndOfProcess(this, null);
        }
        
        // Fonction pour enregistrer dans un document le document preformaté
        public bool dmpDownloadedSaveToFile(string fileName, bool deleteBefore)
        {
            try
            {
                if (deleteBefore) if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
                if (!System.IO.File.Exists(fileName))
                    {
                        System.IO.File.WriteAllBytes(fileName, System.Convert.FromBase64String(this.dmpResponsePreFormatedData));
                    }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Fonction pour enregistrer dans un document l'aperçu du document cda
        public bool dmpDownloadedPreviewCDA(string fileName, bool deleteBefore)
        {
            try
            {
                if (deleteBefore) if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
                try
                {
                        string beginSearch = "<ClinicalDocument ";
                        string endSearch = "</ClinicalDocument>";
                        int beginIndex = dmpResponseXML.IndexOf(beginSearch);
                        int endIndex = dmpResponseXML.IndexOf(endSearch, beginIndex + beginSearch.Length - 1);
                        // On rajoute les headers pour ne pas avoir d'erreur lors du chargement du CDA

                        string xml = dmpResponseXML.Substring(beginIndex, endIndex - beginIndex + endSearch.Length);
                        xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n<?xml-stylesheet type=\"text/xsl\" href=\"cda_asip.xsl\"?>\r\n" + xml;
                        if (!System.IO.File.Exists(fileName)) System.IO.File.WriteAllText(fileName, xml, Encoding.UTF8);
                }
                // Erreur lors du traitement des infos
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /******************************************************************/
        /* WS-DocumentRegistry                                            */
        /******************************************************************/


        // Fonction pour créer un slot pour le document Register
        private SlotType1 createRegistrySlot(string name, string value)
        {
            return this.createRegistrySlot(name, new string[] { value });
        }
        private SlotType1 createRegistrySlot(string name, string[] values)
        {
            SlotType1 slot = new SlotType1();
            if (name != null) slot.name = name;
            slot.ValueList = new ValueListType();
            slot.ValueList.Value = values;

            return slot;
        }
        // Fonction pour créer un texte localisé
        private LocalizedStringType createLocalizedStringType(string value)
        {
            LocalizedStringType ret = new LocalizedStringType();
            ret.charset = "UTF8";
            ret.lang = "FR";
            ret.value = value;

            return ret;
        }

        public bool dmpDocDelete(string insc, string parameters, bool async)
        {
            parameters = parameters + "\r\naction=delete";
            return dmpDocSetAttributes(insc, parameters, async);
        }

        public bool dmpDocArchiver(string insc, string parameters, bool async)
        {
            parameters = parameters + "\r\naction=archive";
            return dmpDocSetAttributes(insc, parameters, async);
        }

        public bool dmpDocDesarchiver(string insc, string parameters, bool async)
        {
            parameters = parameters + "\r\naction=desarchive";
            return dmpDocSetAttributes(insc, parameters, async);
        }
        #endregion
    }
}
