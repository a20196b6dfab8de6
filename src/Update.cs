/*
 * Checks a web server for the current version text and, on request, downloads an updater program
 * into Documents\PC-Steuerung and starts it. NachNeueVersionSuchen returns a message string that
 * callers inspect by its prefix. UpdateInstallieren starts an asynchronous download whose
 * completion handler stores the executable path, launches the updater and exits the application on
 * success or failure.
 */
using System;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace SpielzeitManager_3
{
    class Update
    {
        Version version = new Version();
        IO io = new IO();
        WebClient wc = new WebClient();
        string pfadEigeneDateien = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        private string anwendungsPfad = Application.ExecutablePath;
        /// <summary>
        /// Static, so the last downloaded version text is shared by every Update instance.
        /// </summary>
        static string serverVersion = "";
        string programmVersion = "";

        // Konstruktor
        public Update()
        {
            try
            {
                programmVersion = version.GibVersionsnummer();
            }
            catch
            {

            }
        }

        //nach neuer Version suchen
        public string NachNeueVersionSuchen()
        {
            try
            {
                // Stabile Version:
                serverVersion = this.wc.DownloadString("http://www.updateserver.example/downloads/updateinformationen/spielzeitmanagerV3.txt");

                // This is plain string equality, so any difference, including whitespace around
                // the server text, is reported as an update.
                if (serverVersion == this.programmVersion)
                {
                    return "SpielzeitManager ist auf dem neuesten Stand!";
                }
                else
                {
                    return "Es ist ein Update auf " + serverVersion + " verfügbar!";
                }
            }
            catch
            {
                // Any exception in the try block, not only a network error, produces this message.
                return "Es konnte keine Verbindung zum Server aufgebaut werden!";
            }
        }

        // Download Update:
        public void UpdateInstallieren()
        {
            this.wc.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadCompleted);
            if (File.Exists(pfadEigeneDateien + @"\PC-Steuerung\updater.exe"))
            {
                // An earlier copy is removed before the new download is written to the same path.
                File.Delete(pfadEigeneDateien + @"\PC-Steuerung\updater.exe");
            }
            this.wc.DownloadFileAsync(new Uri("http://www.updateserver.example/downloads/Updater.exe"), pfadEigeneDateien + @"\PC-Steuerung\updater.exe");
        }

        private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null || e.Cancelled)
                {
                    // Errors and cancellation are sent to the shared catch below, so both show the
                    // same message.
                    throw new WebException();
                }
                // The running executable's path is stored under spielzeitmanager3updatetemp before
                // the updater starts.
                this.io.INIErstellen("spielzeitmanager3updatetemp", this.anwendungsPfad);
                Process.Start(pfadEigeneDateien + @"\PC-Steuerung\updater.exe");
                Application.Exit();
            }
            catch
            {
                MessageBox.Show("Verbindung zum Server unterbrochen! Probieren Sie es später erneut!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
            }
        }
    }
}
