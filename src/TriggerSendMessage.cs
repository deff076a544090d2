/*
 * Forwards Unity trigger enter, stay and exit events as named messages to this object and its
 * ancestors, passing the other collider's GameObject. An empty message name skips that event.
 */
using UnityEngine;

public class TriggerSendMessage : MonoBehaviour
{
	public string m_EnterMessage;
	public string m_StayMessage;
	public string m_ExitMessage;
	
	void OnTriggerEnter (Collider other)
	{
		if( m_EnterMessage.Length > 0 )
			this.gameObject.SendMessageUpwards( m_EnterMessage, other.gameObject );
	}
	
	void OnTriggerStay(Collider other)
	{
		if( m_StayMessage.Length > 0 )
			this.gameObject.SendMessageUpwards( m_StayMessage, other.gameObject );
	}
	
	void OnTriggerExit (Collider other)
	{
		if( m_ExitMessage.Length > 0 )
			this.gameObject.SendMessageUpwards( m_ExitMessage, other.gameObject );
	}
}
