/// <summary>
/// Holds the title, body and button label for one message type.
/// </summary>
[System.Serializable]
public class MessageSetting {
	public Constants.MessageType Type;
	public string title;
	public string message;
	public string buttonText;
}
