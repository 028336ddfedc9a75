/*
 * Defines a chat entry of sender and message text and a lobby component that holds a queue of
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChatEntry {
	public string Sender { get; set; }
	public string Message { get; set; }
}

public class LobbyChat : MonoBehaviour {

	Queue<ChatEntry> ChatLog = new Queue<ChatEntry>();
	
	public void SendMessage(string message)
	{

	}
}
