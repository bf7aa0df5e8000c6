using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Xml.Linq;
using Microsoft.Web.Services3;
using System.Windows.Forms;
using System.Web;

namespace GynDMP
{
    public partial class GynDMPClient
    {
        #region Private asynchronious treatments to pre-format registry search responses
        private void dmpSearchDocsDoneFindDocuments(object sender, GynDMP.DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventArgs e)
        {
            try
            { if (e.Error != null) { dmpResponseCode = "ERROR"; dmpResponseMessage = e.Error.Message; dmpResponseResult = false; if (OnAsyncEndOfProcess != null) { OnAsyncEndOfProcess(this, null); } return; } }
            catch (System.Net.WebException ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; return;}
            catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message;  return; }

            if (e.Result.RegistryErrorList != null)
            {
                dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
                dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
                dmpResponseResult = false;
            }
            else
            {
                dmpResponseCode = e.Result.status;
                dmpResponseMessage = e.Result.totalResultCount; 
                dmpResponseResult = true;
            }

            if (dmpResponseResult & preFormatResponseDataEnabled)
            {
                int x = 0;
                try {
 
                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");

                    var query = from item in xdmp.Descendants(rim + "Slot") // look for elements with attribute
                                where item.Attribute("name").Value == "serviceStartTime"
                                select item;
                    var orderedQuery = query.OrderByDescending(item => long.Parse(item.Descendants(rim + "ValueList").FirstOrDefault().Descendants(rim + "Value").FirstOrDefault().Value.ToString()));
                    dmpResponsePreFormatedData = string.Empty;
                    foreach (var item in orderedQuery)
                    {
                        int y = 0;
                        XElement ad = item.Parent;  // ExtrinsicObject

                        string wf = string.Empty;
                        bool isFilterOk = true;
                        wf = wf + "\r\n[ExtrinsicObject_" + x + "]\r\n";
                        foreach(XElement item2 in ad.Descendants(rim + "Slot"))
                        {
                            if(item2.Attribute("name").Value == "codingScheme")
                            {
                                string codingSchemeName = string.Empty;
                                switch(item2.Parent.Attribute("classificationScheme").Value)
                                {
                                    case "urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a":
                                        codingSchemeName = "class";
                                        break;
                                    case "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f":
                                        codingSchemeName = "confidentialityAccess";
                                        if (item2.Parent.Attribute("nodeRepresentation").Value == "MASQUE_PS") codingSchemeName = codingSchemeName + "PS";
                                        else if (item2.Parent.Attribute("nodeRepresentation").Value == "INVISIBLE_PATIENT") codingSchemeName += "Patient";
                                        break;
                                    case "urn:uuid:a09d5840-386c-46f2-b5ad-9c3699a4309d":
                                        codingSchemeName = "mimeType";
                                        break;
                                    case "urn:uuid:f33fb8ac-18af-42cc-ae0e-ed0b0bdb91e1":
                                        codingSchemeName = "secteurActivite";
                                        break;
                                    case "urn:uuid:cccf5598-8b07-4b77-a05e-ae952c785ead":
                                        codingSchemeName = "practice";
                                        break;
                                    case "urn:uuid:f0306f51-975f-434e-a61c-c59651d33983":
                                        codingSchemeName = "type";
                                        break;
                                    case "urn:uuid:aa543740-bdda-424e-8c96-df4873be8500":
                                        codingSchemeName = "contentType";
                                        break;
                                    case "urn:uuid:2c6b8cb7-8b2a-4051-b291-b1ae6a575ef4":
                                        codingSchemeName = "eventCodeList";
                                        break;
                                }

                                wf += codingSchemeName + "OID=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                                wf += codingSchemeName + "Code=" + item2.Parent.Attribute("nodeRepresentation").Value + "\r\n";
                                wf += codingSchemeName + "DisplayName=" + item2.Parent.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                            }
                            else if (item2.Attribute("name").Value == "sourcePatientInfo")
                            {
                                wf += "sourcePatientInfo=";
                                foreach (var sourcePatientInfoItem in item2.Descendants(rim + "Value"))
                                { wf += sourcePatientInfoItem.Value + "\\r\\n"; }
                                wf += "\r\n";
                            }
                            else if (item2.Attribute("name").Value == "authorInstitution")
                            {
                                y++;
                                wf += item2.Attribute("name").Value + y.ToString() + "=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else if (item2.Attribute("name").Value == "authorPerson" | item2.Attribute("name").Value == "authorRole" | item2.Attribute("name").Value == "authorSpecialty")
                            {
                                if (y == 0) y = 1;
                                wf += item2.Attribute("name").Value + y.ToString() + "=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else
                            {
                                wf += item2.Attribute("name").Value + "=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                        }
                        wf += "id=" + ad.Attribute("id").Value + "\r\n";
                        wf += "lid=" + ad.Attribute("lid").Value + "\r\n";
                        wf += "status=" + ad.Attribute("status").Value + "\r\n";

                        wf += "Name=" + ad.Descendants(rim + "Name").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                        wf += "VersionInfo=" + ad.Descendants(rim + "VersionInfo").First().Attribute("versionName").Value + "\r\n";
                        if (ad.Descendants(rim + "Description").ToList().Count > 0) wf += "Description=" + ad.Descendants(rim + "Description").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value.Replace("\r\n", "\\r\\n") + "\r\n"; else wf += "Description=null\r\n";

                        foreach (XElement item3 in ad.Descendants(rim + "ExternalIdentifier"))
                        {
                            if(item3.Attribute("identificationScheme").Value == "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab")
                            {
                                wf += "registryObject=" + item3.Attribute("registryObject").Value + "\r\n";
                                if (td3_1_filterXDSDocumentEntryUniqueId.Length > 0)
                                {
                                    isFilterOk = item3.Attribute("value").Value == td3_1_filterXDSDocumentEntryUniqueId;
                                }
                            }
                            wf += item3.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "=" + item3.Attribute("value").Value + "\r\n";
                        }
                        if (isFilterOk)
                        {
                            dmpResponsePreFormatedData = dmpResponsePreFormatedData + wf;
                            x++;
                        }
                    }
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "\r\n\r\n[TD3_1]\r\n";
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + x.ToString() + "\r\n";
                    td3_1_filterXDSDocumentEntryUniqueId = string.Empty;
                    dmpResponseMessage = x.ToString();
                }

                catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; }
                if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
            }
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        private void dmpSearchDocsDoneFindSubmissionSets(object sender, GynDMP.DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventArgs e)
        {
            try
            { if (e.Error != null) { dmpResponseCode = "ERROR"; dmpResponseMessage = e.Error.Message; dmpResponseResult = false; if (OnAsyncEndOfProcess != null) { OnAsyncEndOfProcess(this, null); } return; } }
            catch (System.Net.WebException ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; return;}
            catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message;  return; }

            if (e.Result.RegistryErrorList != null)
            {
                dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
                dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
                dmpResponseResult = false;
            }
            else
            {
                dmpResponseCode = e.Result.status;
                dmpResponseMessage = e.Result.totalResultCount; 
                dmpResponseResult = true;
            }

            if (dmpResponseResult & preFormatResponseDataEnabled)
            {
                try
                {
                    int rof = 0;

                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
                    dmpResponsePreFormatedData = "[TD3_1]\r\n";

                    var query = xdmp.Descendants(rim + "ObjectRef").Select(item => (item.Attribute("id").Value.ToString()));
                    foreach (var item in query)
                    {
                        rof++;
                        dmpResponsePreFormatedData = dmpResponsePreFormatedData + "registryObject_" + rof .ToString()+ "=" + item.ToString() + "\r\n";
                    }
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + rof.ToString() + "\r\n";

                    if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "QueryName=GetAssociations\r\n";
                    dmpSearchDocs(INSC, dmpResponsePreFormatedData, false);
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
            }
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        private void dmpSearchDocsDoneGetAssociations(object sender, GynDMP.DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventArgs e)
        {
            try
            { if (e.Error != null) { dmpResponseCode = "ERROR"; dmpResponseMessage = e.Error.Message; dmpResponseResult = false; if (OnAsyncEndOfProcess != null) { OnAsyncEndOfProcess(this, null); } return; } }
            catch (System.Net.WebException ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; return;}
            catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message;  return; }

            if (e.Result.RegistryErrorList != null)
            {
                dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
                dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
                dmpResponseResult = false;
            }
            else
            {
                dmpResponseCode = e.Result.status;
                dmpResponseMessage = e.Result.totalResultCount; 
                dmpResponseResult = true;
            }

            if (dmpResponseResult & preFormatResponseDataEnabled)
            {
                try
                {
                    int rof = 0;

                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
                    dmpResponsePreFormatedData = "[TD3_1]\r\n";

                    var query = from item in xdmp.Descendants(rim + "Association") // look for elements with attribute
                                where item.Attribute("associationType").Value == "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember"
                                select item;
                    foreach (var item in query)
                    {
                        rof++;
                        dmpResponsePreFormatedData = dmpResponsePreFormatedData + "registryObject_" + rof .ToString()+ "=" + item.Attribute("targetObject").Value.ToString() + "\r\n";
                    }
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + rof.ToString() + "\r\n";
                    if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "QueryName=GetDocuments\r\n";
                    dmpSearchDocs(INSC, dmpResponsePreFormatedData, false);
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
            }
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        private void dmpSearchDocsDoneGetDocuments(object sender, GynDMP.DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventArgs e)
        {
            try
            { if (e.Error != null) { dmpResponseCode = "ERROR"; dmpResponseMessage = e.Error.Message; dmpResponseResult = false; if (OnAsyncEndOfProcess != null) { OnAsyncEndOfProcess(this, null); } return; } }
            catch (System.Net.WebException ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; return;}
            catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message;  return; }

            if (e.Result.RegistryErrorList != null)
            {
                dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
                dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
                dmpResponseResult = false;
            }
            else
            {
                dmpResponseCode = e.Result.status;
                dmpResponseMessage = e.Result.totalResultCount; 
                dmpResponseResult = true;
            }

            if (dmpResponseResult & preFormatResponseDataEnabled)
            {
                try
                {
                    int x = 0;

                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");

                    var query = from item in xdmp.Descendants(rim + "Slot") // look for elements with attribute
                                where item.Attribute("name").Value == "serviceStartTime"
                                select item;
                    var orderedQuery = query.OrderByDescending(item => long.Parse(item.Descendants(rim + "ValueList").FirstOrDefault().Descendants(rim + "Value").FirstOrDefault().Value.ToString())).ThenBy(item => item.Parent.Descendants(rim + "LocalizedString").FirstOrDefault().Attribute("value").Value.ToString());
                    dmpResponsePreFormatedData = string.Empty;
                    foreach (var item in orderedQuery)
                    {
                        int y = 0;
                        XElement ad = item.Parent;  // ExtrinsicObject

                        string wf = string.Empty;
                        bool isFilterOk = true;
                        wf = wf + "\r\n[ExtrinsicObject_" + x + "]\r\n";
                        foreach(XElement item2 in ad.Descendants(rim + "Slot"))
                        {
                            if(item2.Attribute("name").Value == "codingScheme")
                            {
                                string codingSchemeName = string.Empty;
                                switch(item2.Parent.Attribute("classificationScheme").Value)
                                {
                                    case "urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a":
                                        codingSchemeName = "class";
                                        break;
                                    case "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f":
                                        codingSchemeName = "confidentialityAccess";
                                        if (item2.Parent.Attribute("nodeRepresentation").Value == "MASQUE_PS") codingSchemeName = codingSchemeName + "PS";
                                        else if (item2.Parent.Attribute("nodeRepresentation").Value == "INVISIBLE_PATIENT") codingSchemeName += "Patient";
                                        break;
                                    case "urn:uuid:a09d5840-386c-46f2-b5ad-9c3699a4309d":
                                        codingSchemeName = "mimeType";
                                        break;
                                    case "urn:uuid:f33fb8ac-18af-42cc-ae0e-ed0b0bdb91e1":
                                        codingSchemeName = "secteurActivite";
                                        break;
                                    case "urn:uuid:cccf5598-8b07-4b77-a05e-ae952c785ead":
                                        codingSchemeName = "practice";
                                        break;
                                    case "urn:uuid:f0306f51-975f-434e-a61c-c59651d33983":
                                        codingSchemeName = "type";
                                        break;
                                    case "urn:uuid:aa543740-bdda-424e-8c96-df4873be8500":
                                        codingSchemeName = "contentType";
                                        break;
                                    case "urn:uuid:2c6b8cb7-8b2a-4051-b291-b1ae6a575ef4":
                                        codingSchemeName = "eventCodeList";
                                        break;
                                }

                                wf += codingSchemeName + "OID=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                                wf += codingSchemeName + "Code=" + item2.Parent.Attribute("nodeRepresentation").Value + "\r\n";
                                wf += codingSchemeName + "DisplayName=" + item2.Parent.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                            }
                            else if (item2.Attribute("name").Value == "sourcePatientInfo")
                            {
                                wf += "sourcePatientInfo=";
                                foreach (var sourcePatientInfoItem in item2.Descendants(rim + "Value"))
                                { wf += sourcePatientInfoItem.Value + "\\r\\n"; }
                                wf += "\r\n";
                            }
                            else if (item2.Attribute("name").Value == "authorInstitution")
                            {
                                y++;
                                wf += item2.Attribute("name").Value + y.ToString() + "=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else if (item2.Attribute("name").Value == "authorPerson" | item2.Attribute("name").Value == "authorRole" | item2.Attribute("name").Value == "authorSpecialty")
                            {
                                if (y == 0) y = 1;
                                wf += item2.Attribute("name").Value + y.ToString() + "=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else
                            {
                                wf += item2.Attribute("name").Value + "=" + item2.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                        }
                        wf += "id=" + ad.Attribute("id").Value + "\r\n";
                        wf += "lid=" + ad.Attribute("lid").Value + "\r\n";
                        wf += "status=" + ad.Attribute("status").Value + "\r\n";

                        wf += "Name=" + ad.Descendants(rim + "Name").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                        wf += "VersionInfo=" + ad.Descendants(rim + "VersionInfo").First().Attribute("versionName").Value + "\r\n";
                        if (ad.Descendants(rim + "Description").ToList().Count > 0) wf += "Description=" + ad.Descendants(rim + "Description").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value.Replace("\r\n", "\\r\\n") + "\r\n"; else wf += "Description=null\r\n";

                        foreach (XElement item3 in ad.Descendants(rim + "ExternalIdentifier"))
                        {
                            if(item3.Attribute("identificationScheme").Value == "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab")
                            {
                                wf += "registryObject=" + item3.Attribute("registryObject").Value + "\r\n";
                                if (td3_1_filterXDSDocumentEntryUniqueId.Length > 0)
                                {
                                    isFilterOk = item3.Attribute("value").Value == td3_1_filterXDSDocumentEntryUniqueId;
                                }
                            }
                            wf += item3.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "=" + item3.Attribute("value").Value + "\r\n";
                        }
                        if (isFilterOk)
                        {
                            dmpResponsePreFormatedData = dmpResponsePreFormatedData + wf;
                            x++;
                        }
                    }
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "\r\n\r\n[TD3_1]\r\n";
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + x.ToString() + "\r\n";
                    td3_1_filterXDSDocumentEntryUniqueId = string.Empty;

                    if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
                }
                catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; }
            }
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        #endregion

    }
}
