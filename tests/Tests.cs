/*
 * Runs xUnit tests for settings, statistics import, update check, update install and process
 * lookup against the real documents folder. Each test starts from an emptied PC-Steuerung folder
 * and no desktop shortcut. Parallel runs are disabled, so tests that share these folders, the
 * current directory and the default proxy cannot interfere. Message boxes are answered by a timer.
 * The update tests edit files under server/downloads in the documents folder and expect the update
 * code to see those edits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpielzeitManager_3
{
    public class Tests
    {
        static string eigeneDateien = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// This is the folder IO.Ordner falls back to when no stats folder sits next to the
        /// executable.
        /// </summary>
        static string ordner = eigeneDateien + "/PC-Steuerung/";
        static string verknuepfung = eigeneDateien + "/Desktop/SpielzeitManager 3.lnk";

        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test;
        /// File.Delete does not throw when the shortcut is missing.
        /// </summary>
        public Tests()
        {
            if (Directory.Exists(ordner))
            {
                Directory.Delete(ordner, true);
            }
            Directory.CreateDirectory(ordner);
            File.Delete(verknuepfung);
        }

        [Fact]
        public void ErsterStartSchreibtSettingsUndVerknuepfung()
        {
            new Programmstart().SettingsErstellen();
            // The settings line has six comma-separated fields: version, autoUpdate, adminMode,
            // design, background colour and a placeholder.
            Assert.Equal("Version = SpielzeitManager v.3.0.0 (beta3).exe,autoUpdate = true,adminMode = false,design1,bgcolor1,platzhalter", File.ReadAllText(ordner + "spielzeitmanager3Settings.ini"));
            // The shortcut stub saves a text file naming its target, so this checks that the
            // shortcut points at the running program.
            Assert.Contains(Application.ExecutablePath, File.ReadAllText(verknuepfung));
        }

        [Fact]
        public void VersionWirdAktualisiertUndFehlendeSettingsBleibenAus()
        {
            // With no settings file present, the call must not create one.
            new Programmstart().ProgrammVersionAktualisieren();
            Assert.False(File.Exists(ordner + "spielzeitmanager3Settings.ini"));
            File.WriteAllText(ordner + "spielzeitmanager3Settings.ini", "Version = alt.exe,autoUpdate = false,adminMode = true,design2,bgcolor3,x");
            new Programmstart().ProgrammVersionAktualisieren();
            // Only the first field changes; the other five keep the values written above.
            Assert.Equal("Version = SpielzeitManager v.3.0.0 (beta3).exe,autoUpdate = false,adminMode = true,design2,bgcolor3,x", File.ReadAllText(ordner + "spielzeitmanager3Settings.ini"));
        }

        // beantwortet jede offene Meldung mit der Antwort, bis der Timer gestoppt wird
        static Timer Antworten(DialogResult antwort)
        {
            // Every 100 ms the first open form gets the answer. Ticks only fire while a message
            // loop runs, such as a modal dialog's loop, and setting DialogResult closes a modal
            // form.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (Application.OpenForms.Count > 0)
                {
                    Application.OpenForms[0].DialogResult = antwort;
                }
            };
            timer.Start();
            return timer;
        }

        // legt Statistiken von SpielzeitManager 2 an, importiert sie mit Ja und prüft die .sm3-Dateien;
        // SpielB hat kein Enddatum
        static void ImportMitJa(string statistiken)
        {
            // The game list names each game; each game has <name>.ini and <name>Datum.ini holding
            // one or two space-separated dates.
            File.WriteAllText(statistiken + "spielzeitmanagerListBoxAufstellung.ini", "SpielA,SpielB");
            File.WriteAllText(statistiken + "SpielA.ini", "Anna");
            File.WriteAllText(statistiken + "SpielADatum.ini", "01.02.2020 03.04.2020");
            File.WriteAllText(statistiken + "SpielB.ini", "Ben");
            File.WriteAllText(statistiken + "SpielBDatum.ini", "05.06.2021");
            // The timer starts before the import because the question is shown inside that call
            // and would block otherwise.
            Timer timer = Antworten(DialogResult.Yes);
            new Programmstart().SpielDatenImportieren();
            timer.Stop();
            // Example: "01.02.2020 03.04.2020" becomes two comma fields after "Anna", with a
            // trailing comma.
            Assert.Equal("Anna,01.02.2020,03.04.2020,", File.ReadAllText(statistiken + "SpielA.sm3.ini"));
            // With only one date, the missing end date is written as 00.00.0000.
            Assert.Equal("Ben,05.06.2021,00.00.0000,", File.ReadAllText(statistiken + "SpielB.sm3.ini"));
        }

        [Fact]
        public void AlteStatistikenWerdenImportiert()
        {
            ImportMitJa(ordner);
        }

        [Fact]
        public void PortablerOrdnerHaeltDieStatistiken()
        {
            string programmOrdner = Path.GetDirectoryName(Application.ExecutablePath);
            // IO.Ordner prefers this folder when it exists.
            string statistiken = programmOrdner + "/SpielzeitManager 3 - Stats/";
            string vorher = Environment.CurrentDirectory;
            Directory.CreateDirectory(statistiken);
            // aus einem anderen Ordner gestartet, etwa über die Verknüpfung
            Environment.CurrentDirectory = eigeneDateien;
            try
            {
                ImportMitJa(statistiken);
                // Nothing may land in the fallback folder.
                Assert.False(File.Exists(ordner + "SpielA.sm3.ini"));
            }
            finally
            {
                Environment.CurrentDirectory = vorher;
                Directory.Delete(statistiken, true);
            }
        }

        [Fact]
        public void UpdatePruefungMeldetUpdateStandOderKeineVerbindung()
        {
            string serverText = eigeneDateien + "/server/downloads/updateinformationen/spielzeitmanagerV3.txt";
            string neu = File.ReadAllText(serverText);
            Assert.Equal("Es ist ein Update auf " + neu + " verfügbar!", new Update().NachNeueVersionSuchen());
            // Writing the current version name makes the check report the program as up to date.
            File.WriteAllText(serverText, "SpielzeitManager v.3.0.0 (beta3).exe");
            Assert.Equal("SpielzeitManager ist auf dem neuesten Stand!", new Update().NachNeueVersionSuchen());
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Nothing listens on loopback port 1, so the request fails; finally restores the
            // process-wide proxy.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                Assert.Equal("Es konnte keine Verbindung zum Server aufgebaut werden!", new Update().NachNeueVersionSuchen());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void UpdateInstallierenLaedtUndStartetDenUpdater()
        {
            bool notausgangGenommen = false;
            // The emergency timer ends a message loop that the update code never ends itself, and
            // the flag makes the test fail instead of hang.
            Timer notausgang = new Timer { Interval = 10000 };
            notausgang.Tick += (s, e) =>
            {
                notausgangGenommen = true;
                Application.Exit();
            };
            notausgang.Start();
            new Update().UpdateInstallieren();
            // This blocks until Application.Exit; the update install is expected to call it.
            Application.Run();
            Assert.Equal(File.ReadAllBytes(eigeneDateien + "/server/downloads/Updater.exe"), File.ReadAllBytes(ordner + "updater.exe"));
            // The temp file holds the program path, which the updater reads.
            Assert.Equal(Application.ExecutablePath, File.ReadAllText(ordner + "spielzeitmanager3updatetemp.ini"));
            // ohne Updater auf dem Server: die Fehlermeldung wird mit OK beantwortet, dann endet das Programm
            File.Delete(eigeneDateien + "/server/downloads/Updater.exe");
            Timer ok = Antworten(DialogResult.OK);
            new Update().UpdateInstallieren();
            Application.Run();
            ok.Stop();
            notausgang.Stop();
            Assert.False(notausgangGenommen);
        }

        [Fact]
        public void ProzessPruefung()
        {
            Assert.True(new Prozess().CheckIfAProcessIsRunning(Process.GetCurrentProcess().ProcessName));
            // A name with no running process must give false.
            Assert.False(new Prozess().CheckIfAProcessIsRunning("keinsolcherprozess"));
        }
    }
}
