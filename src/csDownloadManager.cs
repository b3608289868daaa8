using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads story images from the server into the documents folder, a few at a time, in the order
/// they were queued. Each file's version is remembered, so a file already there at its version is
/// downloaded again only when IsSameFileOK.
/// </summary>
public class csDownloadManager : MonoBehaviour
{
	private class Entry
	{
		public string url;
		public string path;
		public string filename;
		public int version;
		public GameObject target;
		public string message;
	}

	private const string kKEY_VERSION = "kstoryimagever_";

	private List<Entry> _queue = new List<Entry>();
	private int _downloading;

	public int DownloadMaxCount = 3;
	// Only saves the file; otherwise the file is also loaded (at its own size) and sent to the target's message.
	public bool IsDownloadOnly;
	public bool IsSameFileOK;
	// A failed download goes to the back of the queue again.
	public bool IsRetryMode;

	public void addDownloadStoryTexture(string url, string path, string filename, int version, int width, int height, GameObject target, string message)
	{
		if (!IsSameFileOK && PlayerPrefs.GetInt(kKEY_VERSION + path + filename, -1) >= version
		    && File.Exists(ResourcesLoadFromLocal.pathForDocumentsFile(path + filename)))
			return;
		_queue.Add(new Entry { url = url, path = path, filename = filename, version = version, target = target, message = message });
		startNext();
	}

	public bool checkHaveDownloadCount()
	{
		return _queue.Count > 0 || _downloading > 0;
	}

	public void stopAllDownload()
	{
		StopAllCoroutines();
		_queue.Clear();
		_downloading = 0;
	}

	private void startNext()
	{
		while (_queue.Count > 0 && _downloading < DownloadMaxCount)
		{
			Entry entry = _queue[0];
			_queue.RemoveAt(0);
			_downloading++;
			StartCoroutine(download(entry));
		}
	}

	private IEnumerator download(Entry entry)
	{
		WWW www = new WWW(entry.url);
		yield return www;
		_downloading--;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Download failed: " + entry.url + ", " + www.error);
			if (IsRetryMode)
				_queue.Add(entry);
		}
		else
		{
			string file = ResourcesLoadFromLocal.pathForDocumentsFile(entry.path + entry.filename);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, www.bytes);
			PlayerPrefs.SetInt(kKEY_VERSION + entry.path + entry.filename, entry.version);
			if (!IsDownloadOnly && entry.target != null && entry.message != null)
				entry.target.SendMessage(entry.message, ResourcesLoadFromLocal.loadTextureFromZmgFile(file, TextureFormat.RGBA32));
		}
		startNext();
	}
}
