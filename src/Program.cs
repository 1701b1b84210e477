/*
 * Fetches the hotel's room descriptions, saves them to a local file and then exits. Main first
 * requires the settings file and a successful DNS lookup of IfcSettings.dnsTestName. Only after
 * both checks does it load the settings and run Start. Start posts an OTA_HotelDescriptiveInfoRQ
 * message, passes the reply to IfcOTA.ParseRoomsXML and writes the result to IfcRoomsInfo.info.
 * Each outcome shows a German message box titled ifcName and ends through CloseApplication, with
 * exit code 0 on success and 1 otherwise.
 */
using Ifc;
using System;
using System.IO;
using System.Windows.Forms;

namespace IfcRooms
{
    static class Program
    {
        public static string name = "Spider";
        /// <summary>
        /// Static initializers run in textual order, so name is already set here and the result is
        /// "Spider Hotel-Interface".
        /// </summary>
        public static string ifcName = name + " Hotel-Interface";

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if ( !System.IO.File.Exists(IfcSettings.settingsFile) )
            {
                MessageBox.Show("Die Datei mit den Programmeinstellungen wurde nicht gefunden. Preiscodes konnten nicht geladen werden. Bitte wenden sie sich an den Support.", ifcName);
                IfcLog.WriteLog(IfcSettings.logFile, "Die Datei: " + IfcSettings.settingsFile + " ist nicht vorhanden!");
                CloseApplication();
            }
            else
            {
                if (IfcNet.DnsTestOK(IfcSettings.dnsTestName))
                {
                    // Loading the configuration has to come before Start, which reads
                    // IfcSettings.url, ifcPath and logFile.
                    IfcSettings.setConfiguration(IfcSettings.settingsFile);
                    Start();
                }
                else
                {
                    MessageBox.Show("Sie haben zur Zeit keine Internetverbindung. Überprüfen sie bitte ihren Internetanschluss.", ifcName);
                    CloseApplication();
                }
            }


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }

        /// <summary>
        /// Before Application.Run starts there is no message loop, so every call from Main or Start
        /// takes the Environment.Exit branch and ends the process with exitCode.
        /// </summary>
        static void CloseApplication(int exitCode = 1)
        {
            if (Application.MessageLoop)
            {
                // WinForms app
                Application.Exit();
            }

            else
            {
                // Console app
                Environment.Exit(exitCode);
            }
        }

        static void Start()
        {
            string responseHotelDetails = "";
            try
            {
                string urlHotelDetails = IfcSettings.url + "OTA_HotelDescriptiveInfoRQ/2014A";
                responseHotelDetails = IfcNet.SendRQandGetRS(IfcOTAMessage.OTA_HotelDescriptiveInfoRQ(), urlHotelDetails, IfcSettings.logFile);
                // ifcPath is joined directly to the file name, so it must end with a path
                // separator.
                File.WriteAllText(IfcSettings.ifcPath + @"IfcRoomsInfo.info", IfcOTA.ParseRoomsXML(responseHotelDetails, IfcSettings.logFile));
            }
            catch (Exception e)
            {
                // Failures in the request, the parsing or the file write all land here, and the
                // process exits with code 1 before the success message below.
                IfcLog.WriteLog(IfcSettings.logFile, e);
                MessageBox.Show("Ein Problem beim Empfang der Zimmerinformationen ist aufgetreten.", ifcName);
                CloseApplication();
            }

            MessageBox.Show("Aktuelle Zimmerinformationen wurden erfolgreich geladen.", ifcName);
            // Exit code 0 marks a successful download.
            CloseApplication(0);
        }
    }
}
