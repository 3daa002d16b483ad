/*
 * Declares the completion signature for an image download, which passes an exception and a
 * Texture2D.
 */
using UnityEngine;

public delegate void DownloadImageCompleted(System.Exception error, Texture2D image);
