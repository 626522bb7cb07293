/*
 * Shows the SocketClient's connection state in the options screen. Start calls Refresh, which
 * writes a green On label and the client's address when IPLogiciel is true, or a red Off label
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.NetworkInformation;

public class OptionsManager : MonoBehaviour {

 
	
	public SocketClient client ;

	public Text Connection;
	public Text  adresseIp;

	public GameObject prefabAdresseIp;

	public Slider qualite;

	void Start()
	{
		Refresh();
	}
	public void Refresh()
	{
		if(client.IPLogiciel)
		{
			Connection.text = "Commnication :<color=#00ff00> On </color>";
			adresseIp.text = client.AdresseIPLogiciel;
		}
		else{
			Connection.text = "Commnication :<color=#ff0000> Off </color>";
		}
	}

	public void  testerConnexion()
	{
		// The labels do not change here; they update only when Refresh runs again.
		client.broadcast();
	}

	public void AfficherAdresseIpDisponible()
	{
		foreach(string adresse in client.listeAdresseIp)
		{
			Debug.Log( " adresse ip : "+adresse);
		}
	}

	public void RefreshAdresseIP()
	{
	}

}
