/// <summary>
/// Takes what a page in the web view sends: its messages, and its load errors.
/// </summary>
public interface IWebviewCallback
{
	void callback(string message);
	void callbackError(string error);
}
