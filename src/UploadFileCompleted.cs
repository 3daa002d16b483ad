/*
 * Declares the completion signature for a file upload, which passes only an exception.
 */
using UnityEngine;

public delegate void UploadFileCompleted(System.Exception error);
