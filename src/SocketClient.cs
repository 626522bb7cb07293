using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// TCP link to the lighting control program. Each received frame (2 bytes universe, little-endian,
/// then 512 channel values) goes to the PatchManager.
/// </summary>
public class SocketClient : MonoBehaviour
{
    /// <summary>
    /// 1 or more: no caps; 0 or less: demo caps. Nothing raises it.
    /// </summary>
    public static int limited = 0;

    /// <summary>
    /// Demo caps: objects and fixtures in the scene.
    /// </summary>
    public static class Limit
    {
        public const int nbObjet = 20;
        public const int nbProj = 8;
    }

    const int tailleTrame = 514;

    public string AdresseIPLogiciel = "127.0.0.1";
    public int port = 7000;
    /// <summary>
    /// True while the link is up.
    /// </summary>
    public bool IPLogiciel;
    public List<string> listeAdresseIp = new List<string>();
    public PatchManager patchManager;

    TcpClient client;
    readonly List<byte> tampon = new List<byte>();
    readonly byte[] lecture = new byte[4096];

    void Start()
    {
        foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
            {
                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    listeAdresseIp.Add(ip.Address.ToString());
                }
            }
        }
        StartInfoDmx();
    }

    /// <summary>
    /// Connects unless already connected.
    /// </summary>
    public void StartInfoDmx()
    {
        if (IPLogiciel)
        {
            return;
        }
        try
        {
            client = new TcpClient();
            if (!client.ConnectAsync(AdresseIPLogiciel, port).Wait(1000))
            {
                throw new TimeoutException();
            }
            IPLogiciel = true;
        }
        catch (Exception e)
        {
            Debug.Log("Pas de connexion a " + AdresseIPLogiciel + ":" + port + " : " + e.Message);
            fermerClient();
        }
    }

    /// <summary>
    /// Closes the link and tries again now.
    /// </summary>
    public void broadcast()
    {
        fermerClient();
        StartInfoDmx();
    }

    public void fermerClient()
    {
        if (client != null)
        {
            client.Close();
            client = null;
        }
        tampon.Clear();
        IPLogiciel = false;
    }

    void Update()
    {
        if (!IPLogiciel)
        {
            return;
        }
        try
        {
            // Readable with nothing to read: the program closed the link.
            if (client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0)
            {
                fermerClient();
                return;
            }
            NetworkStream flux = client.GetStream();
            while (client.Available > 0)
            {
                int n = flux.Read(lecture, 0, lecture.Length);
                for (int i = 0; i < n; i++)
                {
                    tampon.Add(lecture[i]);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("Lien DMX perdu : " + e.Message);
            fermerClient();
            return;
        }
        while (tampon.Count >= tailleTrame)
        {
            int univers = tampon[0] | (tampon[1] << 8);
            byte[] valeurs = tampon.GetRange(2, 512).ToArray();
            tampon.RemoveRange(0, tailleTrame);
            patchManager.recevoirDmx(univers, valeurs);
        }
    }
}
