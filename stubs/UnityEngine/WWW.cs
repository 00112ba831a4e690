// Stand-in for UnityEngine.WWW: fetches an http:// URL (this machine only) or a file:// URL in
// the background; a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task<byte[]> task;

		public WWW(string url)
		{
			this.url = url;
			task = url.StartsWith("file://")
				? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath))
				: client.GetByteArrayAsync(url);
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !task.IsCompleted;
		public string error => !task.IsCompleted ? null : task.IsFaulted ? task.Exception.GetBaseException().Message : task.IsCanceled ? "timed out" : null;
		public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
		public void Dispose() { }
	}
}
