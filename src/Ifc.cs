/*
 * Fetches a hotel's guest room list from an OTA web service and turns it into text lines. Settings
 * are loaded from an XML file into static fields, and the request builder reads them, so
 * setConfiguration must run before OTA_HotelDescriptiveInfoRQ. SendRQandGetRS posts the request as
 * UTF-8. ParseRoomsXML either throws with the service's error text or returns one
 * "ID;RoomTypeName" line per room and logs the count.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Ifc
{
    static class IfcSettings
    {
        public static string settingsFile = "IfcSettings.xml";
        public static string logFile = "IfcLog.txt";
        public static string dnsTestName = "extranet.hotel-spider.ch";
        public static string url = "https://extranet.hotel-spider.ch/ota/";
        /// <summary>
        /// These stay null until setConfiguration fills them.
        /// </summary>
        public static string ifcPath, user, password, hotelCode;

        public static void setConfiguration(string file)
        {
            // Load throws on a missing or malformed file before any field is set.
            XElement settings = XElement.Load(file);
            user = (string)settings.Element("User");
            password = (string)settings.Element("Password");
            hotelCode = (string)settings.Element("HotelCode");
            ifcPath = (string)settings.Element("IfcPath");
            // Url is optional: a missing element casts to null and ?? keeps the current value,
            // while the other four fields become null.
            url = (string)settings.Element("Url") ?? url;
        }
    }

    static class IfcLog
    {
        public static void WriteLog(string file, object message)
        {
            // Appends one line per call and creates the file if needed; the timestamp follows the
            // current culture's format.
            File.AppendAllText(file, DateTime.Now + " " + message + Environment.NewLine);
        }
    }

    static class IfcNet
    {
        public static bool DnsTestOK(string name)
        {
            try
            {
                // GetHostEntry throws when resolution fails, so the catch turns any failure into
                // false.
                return Dns.GetHostEntry(name) != null;
            }
            catch
            {
                return false;
            }
        }

        public static string SendRQandGetRS(string request, string url, string logFile)
        {
            // UploadString posts the body and returns the reply text; network and HTTP errors
            // surface as exceptions.
            return new WebClient { Encoding = System.Text.Encoding.UTF8 }.UploadString(url, request);
        }
    }

    static class IfcOTAMessage
    {
        public static string OTA_HotelDescriptiveInfoRQ()
        {
            XNamespace ota = "http://www.opentravel.org/OTA/2003/05";
            // A null user, password or hotelCode makes the XAttribute constructor throw.
            return new XElement(ota + "OTA_HotelDescriptiveInfoRQ", new XAttribute("Version", "1.000"),
                new XElement(ota + "POS", new XElement(ota + "Source", new XElement(ota + "RequestorID",
                    new XAttribute("ID", IfcSettings.user), new XAttribute("MessagePassword", IfcSettings.password)))),
                new XElement(ota + "HotelDescriptiveInfos", new XElement(ota + "HotelDescriptiveInfo",
                    new XAttribute("HotelCode", IfcSettings.hotelCode),
                    new XElement(ota + "FacilityInfo", new XAttribute("SendGuestRooms", "true"))))).ToString();
        }
    }

    static class IfcOTA
    {
        public static string ParseRoomsXML(string response, string logFile)
        {
            XElement rs = XElement.Parse(response);
            // The namespace comes from the reply's root, so lookups match whatever namespace the
            // reply uses.
            XNamespace ota = rs.Name.Namespace;
            XElement errors = rs.Element(ota + "Errors");
            if (errors != null)
            {
                // The text of the whole Errors element becomes the exception message.
                throw new Exception(errors.Value);
            }

            // GuestRoom ID="12" RoomTypeName="Double" gives "12;Double"; a missing attribute
            // throws, and no rooms gives an empty string.
            string[] rooms = rs.Descendants(ota + "GuestRoom")
                .Select(room => room.Attribute("ID").Value + ";" + room.Attribute("RoomTypeName").Value).ToArray();
            IfcLog.WriteLog(logFile, rooms.Length + " Zimmer empfangen.");
            return string.Join(Environment.NewLine, rooms);
        }
    }
}
