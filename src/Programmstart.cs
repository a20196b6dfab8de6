/*
 * Prepares the program at startup: it works out where statistics files live, and on first run it
 * creates a six-field comma-separated settings entry and a desktop shortcut. It rewrites the
 * stored version field when it differs, offers a one-time import of data from the older program's
 * files and, if auto update is enabled, checks the server and can hand off to a downloaded
 * updater. Programmstart owns one IO, Update, Version and Verknüpfungen instance each. The
 * settings methods read what SettingsErstellen wrote, so it has to run before
 * ProgrammVersionAktualisieren and UpdateSuchen.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

namespace SpielzeitManager_3
{
    class Version
    {
        private IO io = new IO();

        /// <summary>
        /// Update compares this exact string with the server's text, so any change here also
        /// changes what counts as up to date.
        /// </summary>
        string versionsNummer = "SpielzeitManager v.3.0.0 (beta3).exe";

        public Version()
        {
        }

        public string GibVersionsnummer()
        {
            return versionsNummer;
        }
    }

    class Verknüpfungen
    {
        string programmName = @"\SpielzeitManager 3.lnk";

        public Verknüpfungen()
        {

        }

        public void verknuepfungErstellen(string speicherOrt, string anwendungsPfad)
        {
            // Verknüpfung erstellen
            IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
            // speicherOrt must not end in a backslash, because programmName already starts with
            // one; the result is the full path of the .lnk file.
            string verknuepfungsPfad = speicherOrt + programmName;

            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(verknuepfungsPfad);
            shortcut.Description = "SpielzeitManager v.3";
            shortcut.TargetPath = anwendungsPfad;
            shortcut.Save();
        }
    }

    class Prozess
    {
        private IO io = new IO();

        public Prozess()
        {

        }

        public bool CheckIfAProcessIsRunning(string processname)
        {
            // The name is matched without a path, and the result is true as soon as at least one
            // process with that name exists.
            return Process.GetProcessesByName(processname).Length > 0;
        }
    }

    class Programmstart
    {
        IO io = new IO();
        Update update = new Update();
        Version version = new Version();
        Verknüpfungen shortcut = new Verknüpfungen();
        private string anwendungsPfad = Application.ExecutablePath;
        /// <summary>
        /// Default statistics folder under the user's Documents; the constructor replaces it when a
        /// stats folder sits beside the executable.
        /// </summary>
        private string pfadStats = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PC-Steuerung\";
        string programmVersion = "";

        // Konstruktor
        public Programmstart()
        {
            programmVersion = version.GibVersionsnummer();

            if(Directory.Exists(Path.GetDirectoryName(anwendungsPfad) + @"\SpielzeitManager 3 - Stats"))
            {
                string[] wortAufgebrochen = anwendungsPfad.Split(@"\/".ToCharArray());
                int anzahlWoerter = wortAufgebrochen.Count();
                int anzahlLetzterchar = wortAufgebrochen[anzahlWoerter - 1].Count();
                int anzahlgesamtChar = anwendungsPfad.Count();
                // Cuts off the file name and its separator. For C:\Spiele\SM3.exe the total is 17
                // characters and the last part is 7, so 17 - 7 - 1 = 9 keeps C:\Spiele.
                int endLenghtFirstPart = ((anzahlgesamtChar - anzahlLetzterchar)-1);
                pfadStats = anwendungsPfad.Substring(0, endLenghtFirstPart) + @"\SpielzeitManager 3 - Stats\";
            }
        }

        // Setting erstellen
        public void SettingsErstellen()
        {
            if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PC-Steuerung\spielzeitmanager3Settings.ini"))
            {
                // This only runs when the settings file is missing, so the desktop shortcut is
                // also created only then. The fields are Version, autoUpdate, adminMode and three
                // more, in this order.
                io.INIErstellen("spielzeitmanager3Settings", "Version = " + programmVersion + ",autoUpdate = true,adminMode = false,design1,bgcolor1,platzhalter");      
                shortcut.verknuepfungErstellen(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), anwendungsPfad);
            }
        }

        // Programmversion aktualisieren
        public void ProgrammVersionAktualisieren()
        {
            try
            {
                string einstellungen = io.INIAuslesen("spielzeitmanager3Settings");
                string[] werte = einstellungen.Split(",".ToCharArray());

                // Only the first field is replaced, and fields 1 to 5 are written back unchanged.
                // With fewer than six fields the index throws, and the empty catch leaves the
                // settings as they were.
                if (werte[0] != ("Version = " + programmVersion))
                {
                    io.INIErstellen("spielzeitmanager3Settings", ("Version = " + programmVersion + "," + werte[1] + "," + werte[2] + "," + werte[3] + "," + werte[4] + "," + werte[5]));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The import only runs while the old list exists and the new one does not. Copying the
        /// list creates the new file, so the question is asked only once.
        /// </summary>
        public void SpielDatenImportieren()
        {
            // von SpielzeitManager 2 übernehmen
            if(File.Exists(pfadStats + "spielzeitmanagerListBoxAufstellung.ini") && !File.Exists(pfadStats + "spielzeitmanager3ListBoxAufstellung.ini"))
            {
                DialogResult ergebnis = MessageBox.Show("Es wurden Statistiken von 'SpielzeitManager 2' gefunden. \nMöchten Sie diese importieren?", "Importieren?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (ergebnis == DialogResult.Yes)
                {
                    File.Copy((pfadStats + "spielzeitmanagerListBoxAufstellung.ini"), (pfadStats + "spielzeitmanager3ListBoxAufstellung.ini"));
                    string listBoxAufstellungAlt = this.io.INIAuslesen("spielzeitmanager3ListBoxAufstellung");
                    string[] spiele = listBoxAufstellungAlt.Split(",".ToCharArray());
                    int anzahlSpiele = spiele.Count();

                    for (int i = 0; i < anzahlSpiele; i++)
                    {
                        string spieler = this.io.INIAuslesen(spiele[i]);
                        string datum;
                        try
                        {
                            // The Datum entry holds two values: characters 0 to 9 become datum and
                            // characters 11 to 20 become endzeit. A shorter value throws, and the
                            // fixed fallback string is used instead.
                            datum = this.io.INIAuslesen(spiele[i] + "Datum").Substring(0, 10);
                        }
                        catch
                        {
                            datum = "00.00.0000";
                        }
                        string endzeit;
                        try
                        {
                            endzeit = this.io.INIAuslesen(spiele[i] + "Datum").Substring(11, 10);
                        }
                        catch
                        {
                            endzeit = "00.00.0000";
                        }
                        // Each game gets its own entry, named with .sm3, that holds players, date
                        // and end time followed by a trailing comma.
                        io.INIErstellen(spiele[i] + ".sm3", (spieler + "," + datum + "," + endzeit + ","));
                    }
                }
            }
        }

        // Nach Updates suchen, wo autoUpdate an ist und kein Update läuft
        public void UpdateSuchen()
        {
            // ElementAtOrDefault yields null when there are fewer than two fields, so the check
            // fails instead of throwing. The text must match exactly, spaces included. Nothing is
            // checked while a process named updater is running.
            if (io.INIAuslesen("spielzeitmanager3Settings").Split(',').ElementAtOrDefault(1) == "autoUpdate = true" && !new Prozess().CheckIfAProcessIsRunning("updater"))
            {
                string meldung = update.NachNeueVersionSuchen();
                // The update offer is recognised by the prefix of the message from
                // NachNeueVersionSuchen, so both texts must stay in step.
                if (!meldung.StartsWith("Es ist ein Update"))
                {
                    MessageBox.Show(meldung, "Update");
                }
                else if (MessageBox.Show(meldung + "\nMöchten Sie es installieren?", "Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    update.UpdateInstallieren();
                    // Starts a message loop so the program keeps running until the asynchronous
                    // download completes and DownloadCompleted ends the application.
                    Application.Run();
                }
            }
        }
    }
}
