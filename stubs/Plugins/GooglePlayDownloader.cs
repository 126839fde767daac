// Stand-in for the Google Play OBB downloader plug-in: GooglePlayDownloader, finding the expansion (OBB) files.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The expansion folder is the environment variable ARENA_OBB_DIR; unset or empty means no
/// storage. The main expansion file is the first file (by name) in that folder named
/// "main.*.obb". Fetching only logs: a file appears when the host or a test puts it there.
/// </summary>
public static class GooglePlayDownloader
{
	public const string ExpansionFolderVariable = "ARENA_OBB_DIR";

	public static string GetExpansionFilePath()
	{
		string path = Environment.GetEnvironmentVariable(ExpansionFolderVariable);
		if (string.IsNullOrEmpty(path))
			return null;
		return path;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (string.IsNullOrEmpty(expansionFilePath) || !Directory.Exists(expansionFilePath))
			return null;
		string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
		if (files.Length == 0)
			return null;
		Array.Sort(files, StringComparer.Ordinal);
		return files[0];
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: fetch OBB into " + GetExpansionFilePath());
	}
}
