using System;
using System.IO;
using System.Windows.Forms;

namespace SpielzeitManager_3
{
    class IO
    {
        // Ordner der Statistiken: "SpielzeitManager 3 - Stats" neben dem Programm, sonst Eigene Dateien\PC-Steuerung
        private string Ordner()
        {
            string ordner = Path.GetDirectoryName(Application.ExecutablePath) + @"\SpielzeitManager 3 - Stats\";
            if (Directory.Exists(ordner))
            {
                return ordner;
            }
            ordner = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PC-Steuerung\";
            Directory.CreateDirectory(ordner);
            return ordner;
        }

        // schreibt den Inhalt als einzige Zeile von <Ordner><name>.ini
        public void INIErstellen(string name, string inhalt)
        {
            File.WriteAllText(Ordner() + name + ".ini", inhalt);
        }

        // liest die Zeile von <Ordner><name>.ini; wirft, wo die Datei fehlt
        public string INIAuslesen(string name)
        {
            return File.ReadAllLines(Ordner() + name + ".ini")[0];
        }
    }
}
