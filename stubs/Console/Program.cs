// Stand-in of the lighting control program: serves DMX frames to the simulator over TCP.
// Usage: ConsoleDmx [port] ["univers adresse valeur [valeur...]" ...]
// Listens on 127.0.0.1:<port> (default 7000, SocketClient.port's default), waits for the simulator to connect, then
// runs the commands given as arguments, then those read one per line on standard input, until end of input.
// A new connection (the simulator's connection test, a new simulation) takes the place of the old one.
// A command "univers adresse valeur [valeur...]" uses 1-based universe and address, as users type them: it sets the
// values from that address on in that universe (values 0..255, kept between commands) and sends the whole universe as
// one frame: 2 bytes universe (0-based, little-endian) + 512 channel values.
// Example: ConsoleDmx 7000 "1 1 255 128" sends universe 0 with channel 1 = 255 and channel 2 = 128.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

class Program
{
    static TcpListener serveur;
    static TcpClient simulateur;

    static int Main(string[] args)
    {
        int port = 7000;
        int debut = 0;
        if (args.Length > 0 && int.TryParse(args[0], out int p))
        {
            port = p;
            debut = 1;
        }
        serveur = new TcpListener(IPAddress.Loopback, port);
        serveur.Start();
        Console.Error.WriteLine("En attente du simulateur sur 127.0.0.1:" + port);
        simulateur = serveur.AcceptTcpClient();
        Dictionary<int, byte[]> univers = new Dictionary<int, byte[]>();

        for (int i = debut; i < args.Length; i++)
        {
            Envoyer(args[i], univers);
        }
        string ligne;
        while ((ligne = Console.ReadLine()) != null)
        {
            Envoyer(ligne, univers);
        }
        return 0;
    }

    /// <summary>
    /// Runs one command "univers adresse valeur [valeur...]"; other lines are ignored.
    /// </summary>
    static void Envoyer(string commande, Dictionary<int, byte[]> univers)
    {
        string[] mots = commande.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (mots.Length < 3 || !int.TryParse(mots[0], out int u) || u < 1 || !int.TryParse(mots[1], out int adresse) || adresse < 1 || !mots.Skip(2).All(m => byte.TryParse(m, out _)))
        {
            return;
        }
        u--;
        adresse--;
        if (!univers.TryGetValue(u, out byte[] valeurs))
        {
            univers[u] = valeurs = new byte[512];
        }
        for (int k = 2; k < mots.Length && adresse + k - 2 < 512; k++)
        {
            valeurs[adresse + k - 2] = byte.Parse(mots[k]);
        }
        byte[] trame = new byte[514];
        trame[0] = (byte)(u & 0xFF);
        trame[1] = (byte)(u >> 8);
        valeurs.CopyTo(trame, 2);
        while (serveur.Pending())
        {
            simulateur = serveur.AcceptTcpClient();
        }
        try
        {
            simulateur.GetStream().Write(trame, 0, trame.Length);
        }
        catch (Exception e) when (e is IOException || e is InvalidOperationException)
        {
            Console.Error.WriteLine("Simulateur déconnecté : " + e.Message);
        }
    }
}
