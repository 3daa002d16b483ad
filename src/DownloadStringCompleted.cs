/// <summary>
/// Declares the completion signature for a string download, which passes an exception and the text
/// content.
/// </summary>
public delegate void DownloadStringCompleted(System.Exception error, string content);
