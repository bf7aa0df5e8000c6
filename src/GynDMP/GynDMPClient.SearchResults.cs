/*
 * Handles the completion events of the registry stored queries used to search documents, turning
 * each ebXML RIM response into key=value text in dmpResponsePreFormatedData. Every handler first
 * maps the call outcome onto the shared dmpResponseCode, dmpResponseMessage and dmpResponseResult
 * fields, then, when preFormatResponseDataEnabled is set, parses dmpResponseXML. The
 * submission-set and association handlers each build a [TD3_1] list of object ids, append a
 * QueryName line and hand that text to dmpSearchDocs, so one search can run through submission
 * sets, then associations, then documents. The two document handlers write one [ExtrinsicObject_n]
 * section per entry, optionally filtered by td3_1_filterXDSDocumentEntryUniqueId, and each handler
 * raises OnAsyncEndOfProcess unless semAntiResponse is set.
 */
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
        /// <summary>
        /// Completion handler for a document query: sets the response status fields, then, if
        /// pre-formatting is enabled, writes one section per entry that carries a serviceStartTime
        /// slot, newest first, and stores the kept-entry count in dmpResponseMessage.
        /// </summary>
        private void dmpSearchDocsDoneFindDocuments(object sender, GynDMP.DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventArgs e)
        {
            // A transport error stops here with code "ERROR" and still raises the end-of-process
            // event; an exception thrown while doing this returns without raising it.
            try
            { if (e.Error != null) { dmpResponseCode = "ERROR"; dmpResponseMessage = e.Error.Message; dmpResponseResult = false; if (OnAsyncEndOfProcess != null) { OnAsyncEndOfProcess(this, null); } return; } }
            catch (System.Net.WebException ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; return;}
            catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message;  return; }

            // Only the first RegistryError is reported, even when the list holds several.
            if (e.Result.RegistryErrorList != null)
            {
                dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
                dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
                dmpResponseResult = false;
            }
            else
            {
                // On success the message holds the server's totalResultCount; the formatting below
                // may overwrite it with the count after filtering.
                dmpResponseCode = e.Result.status;
                dmpResponseMessage = e.Result.totalResultCount; 
                dmpResponseResult = true;
            }

            // Both flags must be true; a registry error or disabled pre-formatting skips straight
            // to the event.
            if (dmpResponseResult & preFormatResponseDataEnabled)
            {
                // x numbers the sections and counts kept entries; it only grows when an entry
                // passes the filter.
                int x = 0;
                try {
 
                    // Parses dmpResponseXML rather than e.Result, so that field must already hold
                    // the raw response text for this call.
                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");

                    // Entries are located through their serviceStartTime slot; an entry without
                    // that slot never appears in the output.
                    var query = from item in xdmp.Descendants(rim + "Slot") // look for elements with attribute
                                where item.Attribute("name").Value == "serviceStartTime"
                                select item;
                    // Sorts by the slot's first value read as a long, largest first: values 300
                    // and 1200 give 1200 as ExtrinsicObject_0. A missing or non-numeric value
                    // throws and lands in the catch below.
                    var orderedQuery = query.OrderByDescending(item => long.Parse(item.Descendants(rim + "ValueList").FirstOrDefault().Descendants(rim + "Value").FirstOrDefault().Value));
                    // Resets the output so nothing from a previous response remains.
                    dmpResponsePreFormatedData = string.Empty;
                    foreach (var item in orderedQuery)
                    {
                        // y is the author group index, reset for each entry.
                        int y = 0;
                        // The slot's parent is taken to be the entry element; all the data below
                        // is read from it.
                        XElement extrinsicObject = item.Parent;  // ExtrinsicObject

                        string entrySection = string.Empty;
                        // Stays true unless a filter is set and the matching identifier differs.
                        bool isFilterOk = true;
                        // The header uses x before it is incremented, so a rejected entry's number
                        // is reused by the next kept one.
                        entrySection = entrySection + "\r\n[ExtrinsicObject_" + x + "]\r\n";
                        // Descendants also returns slots nested inside Classification elements,
                        // which is why codingScheme slots are handled through their parent's
                        // attributes.
                        foreach(XElement slot in extrinsicObject.Descendants(rim + "Slot"))
                        {
                            if(slot.Attribute("name").Value == "codingScheme")
                            {
                                string codingSchemeName = string.Empty;
                                // An unlisted scheme leaves the name empty, producing bare keys
                                // such as "OID=" and "Code=".
                                switch(slot.Parent.Attribute("classificationScheme").Value)
                                {
                                    case "urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a":
                                        codingSchemeName = "class";
                                        break;
                                    case "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f":
                                        codingSchemeName = "confidentialityAccess";
                                        // The same scheme yields three key prefixes depending on
                                        // nodeRepresentation: MASQUE_PS gives
                                        // confidentialityAccessPS, INVISIBLE_PATIENT gives
                                        // confidentialityAccessPatient, others stay
                                        // confidentialityAccess.
                                        if (slot.Parent.Attribute("nodeRepresentation").Value == "MASQUE_PS") codingSchemeName = codingSchemeName + "PS";
                                        else if (slot.Parent.Attribute("nodeRepresentation").Value == "INVISIBLE_PATIENT") codingSchemeName += "Patient";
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

                                // Each classification yields three lines, for example classOID,
                                // classCode and classDisplayName, taken from the slot value,
                                // nodeRepresentation and first LocalizedString.
                                entrySection += codingSchemeName + "OID=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                                entrySection += codingSchemeName + "Code=" + slot.Parent.Attribute("nodeRepresentation").Value + "\r\n";
                                entrySection += codingSchemeName + "DisplayName=" + slot.Parent.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                            }
                            else if (slot.Attribute("name").Value == "sourcePatientInfo")
                            {
                                // All values go on one line, each followed by a literal
                                // backslash-r-backslash-n text rather than a real line break, so
                                // the key=value format holds.
                                entrySection += "sourcePatientInfo=";
                                foreach (var sourcePatientInfoItem in slot.Descendants(rim + "Value"))
                                { entrySection += sourcePatientInfoItem.Value + "\\r\\n"; }
                                entrySection += "\r\n";
                            }
                            else if (slot.Attribute("name").Value == "authorInstitution")
                            {
                                // Each authorInstitution opens a new author group.
                                y++;
                                entrySection += slot.Attribute("name").Value + y.ToString() + "=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else if (slot.Attribute("name").Value == "authorPerson" | slot.Attribute("name").Value == "authorRole" | slot.Attribute("name").Value == "authorSpecialty")
                            {
                                // Person, role and specialty attach to the current group, starting
                                // at 1 if no institution came first. Order authorPerson,
                                // authorInstitution, authorRole, authorInstitution,
                                // authorSpecialty gives authorPerson1, authorInstitution1,
                                // authorRole1, authorInstitution2, authorSpecialty2.
                                if (y == 0) y = 1;
                                entrySection += slot.Attribute("name").Value + y.ToString() + "=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else
                            {
                                // Any other slot writes only its first value; extra values are
                                // dropped.
                                entrySection += slot.Attribute("name").Value + "=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                        }
                        // The id, lid and status attributes must exist; a missing one throws and
                        // aborts the whole formatting.
                        entrySection += "id=" + extrinsicObject.Attribute("id").Value + "\r\n";
                        entrySection += "lid=" + extrinsicObject.Attribute("lid").Value + "\r\n";
                        entrySection += "status=" + extrinsicObject.Attribute("status").Value + "\r\n";

                        // Name and VersionInfo are required; only Description has a fallback.
                        entrySection += "Name=" + extrinsicObject.Descendants(rim + "Name").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                        entrySection += "VersionInfo=" + extrinsicObject.Descendants(rim + "VersionInfo").First().Attribute("versionName").Value + "\r\n";
                        // Line breaks in the description become literal text so it fits on one
                        // line; with no Description element the value is the word null.
                        if (extrinsicObject.Descendants(rim + "Description").ToList().Count > 0) entrySection += "Description=" + extrinsicObject.Descendants(rim + "Description").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value.Replace("\r\n", "\\r\\n") + "\r\n"; else entrySection += "Description=null\r\n";

                        // Each external identifier becomes a line keyed by its first
                        // LocalizedString value.
                        foreach (XElement externalIdentifier in extrinsicObject.Descendants(rim + "ExternalIdentifier"))
                        {
                            // The identifier with this scheme is the one the filter compares
                            // against and also supplies the registryObject line.
                            if(externalIdentifier.Attribute("identificationScheme").Value == "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab")
                            {
                                entrySection += "registryObject=" + externalIdentifier.Attribute("registryObject").Value + "\r\n";
                                // An empty filter keeps every entry.
                                if (td3_1_filterXDSDocumentEntryUniqueId.Length > 0)
                                {
                                    // Compares the identifier's value exactly; an entry lacking
                                    // this identifier keeps isFilterOk true and passes.
                                    isFilterOk = externalIdentifier.Attribute("value").Value == td3_1_filterXDSDocumentEntryUniqueId;
                                }
                            }
                            entrySection += externalIdentifier.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "=" + externalIdentifier.Attribute("value").Value + "\r\n";
                        }
                        // Rejected entries are built fully and then discarded.
                        if (isFilterOk)
                        {
                            dmpResponsePreFormatedData = dmpResponsePreFormatedData + entrySection;
                            x++;
                        }
                    }
                    // The trailing [TD3_1] section reports how many entries were kept, not how
                    // many the server returned.
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "\r\n\r\n[TD3_1]\r\n";
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + x.ToString() + "\r\n";
                    // Clears the filter so it applies to this response only.
                    td3_1_filterXDSDocumentEntryUniqueId = string.Empty;
                    // Replaces totalResultCount with the kept count, e.g. 1 when three entries
                    // arrive and only one matches the filter.
                    dmpResponseMessage = x.ToString();
                }

                catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; }
                // Trace file name is folder + prefix + dmpTransaction + suffix +
                // "_preformated.txt"; it is written even after a formatting exception, holding
                // whatever was built.
                if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
            }
            // The end-of-process event is raised after formatting, so listeners see the final
            // fields.
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        /// <summary>
        /// Completion handler for a submission-set query: lists every ObjectRef id as a numbered
        /// registryObject entry, then starts the associations query with that list.
        /// </summary>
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
                    int registryObjectCount = 0;

                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
                    // Output starts directly with the [TD3_1] section; no per-entry sections are
                    // produced here.
                    dmpResponsePreFormatedData = "[TD3_1]\r\n";

                    // Every ObjectRef in the response is taken, with no filtering by type.
                    var query = xdmp.Descendants(rim + "ObjectRef").Select(item => item.Attribute("id").Value);
                    foreach (var item in query)
                    {
                        registryObjectCount++;
                        // Numbering starts at 1: two refs give registryObject_1 and
                        // registryObject_2, followed by count=2.
                        dmpResponsePreFormatedData = dmpResponsePreFormatedData + "registryObject_" + registryObjectCount.ToString()+ "=" + item + "\r\n";
                    }
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + registryObjectCount.ToString() + "\r\n";

                    // The trace is written before the QueryName line is added, so the file holds
                    // only the list and count.
                    if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
                    // The preformatted text doubles as the input for the next query, with
                    // QueryName selecting GetAssociations.
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "QueryName=GetAssociations\r\n";
                    // Starts the next query from inside this handler; its completion arrives later
                    // through its own handler.
                    dmpSearchDocs(INSC, dmpResponsePreFormatedData, false);
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
            }
            // Raised after the next query has been started, when semAntiResponse is false at this
            // point.
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        /// <summary>
        /// Completion handler for an associations query: lists the targets of HasMember
        /// associations as numbered registryObject entries, then starts the documents query with
        /// that list.
        /// </summary>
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
                    int registryObjectCount = 0;

                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
                    // As in the submission-set handler, output is a single [TD3_1] section.
                    dmpResponsePreFormatedData = "[TD3_1]\r\n";

                    // Only HasMember associations count; other association types are skipped.
                    var query = from item in xdmp.Descendants(rim + "Association") // look for elements with attribute
                                where item.Attribute("associationType").Value == "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember"
                                select item;
                    foreach (var item in query)
                    {
                        registryObjectCount++;
                        // The target object id, not the association id, is listed: three HasMember
                        // associations give registryObject_1 to registryObject_3 and count=3.
                        dmpResponsePreFormatedData = dmpResponsePreFormatedData + "registryObject_" + registryObjectCount.ToString()+ "=" + item.Attribute("targetObject").Value + "\r\n";
                    }
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + registryObjectCount.ToString() + "\r\n";
                    // Traced before the QueryName line is appended.
                    if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
                    // The list becomes the input for the GetDocuments query.
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "QueryName=GetDocuments\r\n";
                    dmpSearchDocs(INSC, dmpResponsePreFormatedData, false);
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
            }
            // Raised after the documents query has been started, unless semAntiResponse is set.
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        /// <summary>
        /// Completion handler for the final documents query: formats entries into
        /// [ExtrinsicObject_n] sections like the find-documents handler, but leaves
        /// dmpResponseMessage as totalResultCount.
        /// </summary>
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
                    // x numbers sections and counts entries kept by the filter.
                    int x = 0;

                    XElement xdmp = XElement.Parse(dmpResponseXML);
                    XNamespace rim = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");

                    var query = from item in xdmp.Descendants(rim + "Slot") // look for elements with attribute
                                where item.Attribute("name").Value == "serviceStartTime"
                                select item;
                    // Newest serviceStartTime first; ties are ordered by the first LocalizedString
                    // under the entry, ascending, so entries sharing a time come out in a stable
                    // name order.
                    var orderedQuery = query.OrderByDescending(item => long.Parse(item.Descendants(rim + "ValueList").FirstOrDefault().Descendants(rim + "Value").FirstOrDefault().Value)).ThenBy(item => item.Parent.Descendants(rim + "LocalizedString").FirstOrDefault().Attribute("value").Value);
                    dmpResponsePreFormatedData = string.Empty;
                    foreach (var item in orderedQuery)
                    {
                        int y = 0;
                        // The slot's parent is treated as the entry element.
                        XElement extrinsicObject = item.Parent;  // ExtrinsicObject

                        string entrySection = string.Empty;
                        bool isFilterOk = true;
                        // Section number is the count of entries kept so far.
                        entrySection = entrySection + "\r\n[ExtrinsicObject_" + x + "]\r\n";
                        // Includes slots nested in Classification elements.
                        foreach(XElement slot in extrinsicObject.Descendants(rim + "Slot"))
                        {
                            if(slot.Attribute("name").Value == "codingScheme")
                            {
                                string codingSchemeName = string.Empty;
                                // Same UUID-to-prefix table as the find-documents handler;
                                // unlisted schemes give empty prefixes.
                                switch(slot.Parent.Attribute("classificationScheme").Value)
                                {
                                    case "urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a":
                                        codingSchemeName = "class";
                                        break;
                                    case "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f":
                                        codingSchemeName = "confidentialityAccess";
                                        if (slot.Parent.Attribute("nodeRepresentation").Value == "MASQUE_PS") codingSchemeName = codingSchemeName + "PS";
                                        else if (slot.Parent.Attribute("nodeRepresentation").Value == "INVISIBLE_PATIENT") codingSchemeName += "Patient";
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

                                entrySection += codingSchemeName + "OID=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                                entrySection += codingSchemeName + "Code=" + slot.Parent.Attribute("nodeRepresentation").Value + "\r\n";
                                entrySection += codingSchemeName + "DisplayName=" + slot.Parent.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                            }
                            else if (slot.Attribute("name").Value == "sourcePatientInfo")
                            {
                                entrySection += "sourcePatientInfo=";
                                foreach (var sourcePatientInfoItem in slot.Descendants(rim + "Value"))
                                { entrySection += sourcePatientInfoItem.Value + "\\r\\n"; }
                                entrySection += "\r\n";
                            }
                            else if (slot.Attribute("name").Value == "authorInstitution")
                            {
                                // New author group on each authorInstitution.
                                y++;
                                entrySection += slot.Attribute("name").Value + y.ToString() + "=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else if (slot.Attribute("name").Value == "authorPerson" | slot.Attribute("name").Value == "authorRole" | slot.Attribute("name").Value == "authorSpecialty")
                            {
                                // Author fields before any institution use group 1.
                                if (y == 0) y = 1;
                                entrySection += slot.Attribute("name").Value + y.ToString() + "=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                            else
                            {
                                // Only the first value of other slots is written.
                                entrySection += slot.Attribute("name").Value + "=" + slot.Descendants(rim + "Value").First().Value + "\r\n";
                            }
                        }
                        entrySection += "id=" + extrinsicObject.Attribute("id").Value + "\r\n";
                        entrySection += "lid=" + extrinsicObject.Attribute("lid").Value + "\r\n";
                        entrySection += "status=" + extrinsicObject.Attribute("status").Value + "\r\n";

                        entrySection += "Name=" + extrinsicObject.Descendants(rim + "Name").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value + "\r\n";
                        entrySection += "VersionInfo=" + extrinsicObject.Descendants(rim + "VersionInfo").First().Attribute("versionName").Value + "\r\n";
                        // Missing Description is written as null; line breaks become literal text.
                        if (extrinsicObject.Descendants(rim + "Description").ToList().Count > 0) entrySection += "Description=" + extrinsicObject.Descendants(rim + "Description").First().Descendants(rim + "LocalizedString").First().Attribute("value").Value.Replace("\r\n", "\\r\\n") + "\r\n"; else entrySection += "Description=null\r\n";

                        foreach (XElement externalIdentifier in extrinsicObject.Descendants(rim + "ExternalIdentifier"))
                        {
                            // Identifier used for the filter and the registryObject line.
                            if(externalIdentifier.Attribute("identificationScheme").Value == "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab")
                            {
                                entrySection += "registryObject=" + externalIdentifier.Attribute("registryObject").Value + "\r\n";
                                if (td3_1_filterXDSDocumentEntryUniqueId.Length > 0)
                                {
                                    // An entry without this identifier still passes the filter.
                                    isFilterOk = externalIdentifier.Attribute("value").Value == td3_1_filterXDSDocumentEntryUniqueId;
                                }
                            }
                            entrySection += externalIdentifier.Descendants(rim + "LocalizedString").First().Attribute("value").Value + "=" + externalIdentifier.Attribute("value").Value + "\r\n";
                        }
                        // Only entries passing the filter are appended and counted.
                        if (isFilterOk)
                        {
                            dmpResponsePreFormatedData = dmpResponsePreFormatedData + entrySection;
                            x++;
                        }
                    }
                    // The count trailer reflects kept entries.
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "\r\n\r\n[TD3_1]\r\n";
                    dmpResponsePreFormatedData = dmpResponsePreFormatedData + "count=" + x.ToString() + "\r\n";
                    // The filter is cleared once this response is formatted.
                    td3_1_filterXDSDocumentEntryUniqueId = string.Empty;

                    // Trace written only on success here, since the catch is after it.
                    if (traceEnabled) File.WriteAllText(traceFolder + traceResponsePrefixFile + dmpTransaction + traceSuffixFile + "_preformated.txt", dmpResponsePreFormatedData);
                }
                catch (Exception ex) { dmpResponseResult = false; dmpResponseMessage = ex.Message; }
            }
            // Raised once this last step of the chain has finished formatting, unless
            // semAntiResponse is set.
            if (OnAsyncEndOfProcess != null && semAntiResponse == false) OnAsyncEndOfProcess(this, null); // Unless semAntiResponse is set, trigger the end of process
        }
        #endregion

    }
}
