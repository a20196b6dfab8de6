// Ersatz für den Updater des Herstellers, ein eigenes Programm, das diese Maschine nicht hat: liest
// spielzeitmanager3updatetemp.ini aus Eigene Dateien\PC-Steuerung und nennt das Programm, das er aktualisieren würde.
using System;
using System.IO;

class Updater
{
    static void Main()
    {
        string temp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PC-Steuerung", "spielzeitmanager3updatetemp.ini");
        Console.WriteLine("Updater: würde " + File.ReadAllText(temp) + " aktualisieren");
    }
}
