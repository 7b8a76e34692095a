// Stand-in for UnityEngine.WWW: a GET over HttpClient that a coroutine waits on, or a local
// file:// read, done when the WWW is made so the coroutine goes on at its next frame.
// Nothing here reaches past this machine unless the game is given such a URL.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task<byte[]> _task;

		public WWW(string url)
		{
			this.url = url;
			// As Unity's WWW, a bad address ends the request with an error instead of throwing.
			try { _task = url.StartsWith("file://") ? Task.FromResult(System.IO.File.ReadAllBytes(new Uri(url).LocalPath)) : _client.GetByteArrayAsync(url); }
			catch (Exception e) { _task = Task.FromException<byte[]>(e); }
		}

		public string url { get; }
		public bool isDone { get { return _task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return _task.IsFaulted || _task.IsCanceled ? (_task.Exception?.GetBaseException().Message ?? "canceled") : null; } }
		public byte[] bytes { get { return _task.Status == TaskStatus.RanToCompletion ? _task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}
}
