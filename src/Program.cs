/*
 * Runs the startup steps in order: create settings, update the stored version, import old
 * statistics, then look for updates.
 */
using System;

namespace SpielzeitManager_3
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Programmstart programmstart = new Programmstart();
            programmstart.SettingsErstellen();
            programmstart.ProgrammVersionAktualisieren();
            programmstart.SpielDatenImportieren();
            programmstart.UpdateSuchen();
        }
    }
}
