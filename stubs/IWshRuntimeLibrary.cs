// Ersatz für die COM-Bibliothek des Windows Script Host (IWshRuntimeLibrary), die diese Maschine nicht hat:
// nur was verknuepfungErstellen aufruft; Save() schreibt eine kleine Textdatei, die Ziel und Beschreibung nennt.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class IWshShortcut
    {
        private string pfad;
        public string Description;
        public string TargetPath;

        public IWshShortcut(string pfad)
        {
            this.pfad = pfad;
        }

        public void Save()
        {
            File.WriteAllText(pfad, "Ziel: " + TargetPath + "\nBeschreibung: " + Description + "\n");
        }
    }

    public class WshShell
    {
        public object CreateShortcut(string pfad)
        {
            return new IWshShortcut(pfad);
        }
    }
}
