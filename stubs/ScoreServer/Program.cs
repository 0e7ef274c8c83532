// Stand-in for the game's score server (score.php): keeps each player's best score in memory and
// answers the game's submit, get and ip requests over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace ScoreServer
{
	public static class Program
	{
		class Best { public string name; public int score; public DateTime time; }

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
			int secret = args.Length > 1 ? int.Parse(args[1]) : 0;
			Start(port, secret);
			Console.WriteLine("score server on http://127.0.0.1:" + port + "/score/score.php");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>Starts serving on its own thread; stop it with the listener's Stop.</summary>
		public static HttpListener Start(int port, int secret)
		{
			Dictionary<string, Best> best = new Dictionary<string, Best>();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/score/");
			listener.Prefixes.Add("http://localhost:" + port + "/score/");
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); } catch { return; }
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					string answer;
					lock (best) answer = Answer(HttpUtility.ParseQueryString(body), best, secret, context.Request.RemoteEndPoint.Address.ToString());
					byte[] bytes = Encoding.UTF8.GetBytes(answer);
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		static string Answer(NameValueCollection form, Dictionary<string, Best> best, int secret, string address)
		{
			string uid = form["uid"] ?? "";
			switch (form["act"])
			{
				case "submit":
					int score, hash1, hash2;
					if (!int.TryParse(form["score"], out score) || !int.TryParse(form["hash1"], out hash1) || !int.TryParse(form["hash2"], out hash2)
						|| hash1 != (score + secret) * 2 || hash2 != (hash1 - secret) * 4 - score)
						return "refused";
					Best b;
					if (!best.TryGetValue(uid, out b)) best[uid] = b = new Best { score = int.MinValue };
					b.name = form["name"];
					if (score > b.score) { b.score = score; b.time = DateTime.UtcNow; }
					return "ok";
				case "get":
					int days = form["span"] == "day" ? 1 : form["span"] == "week" ? 7 : form["span"] == "month" ? 30 : 0;
					int max;
					if (!int.TryParse(form["max"], out max)) max = 30;
					StringBuilder text = new StringBuilder();
					foreach (KeyValuePair<string, Best> p in best.Where(p => days == 0 || p.Value.time > DateTime.UtcNow.AddDays(-days))
						.OrderByDescending(p => p.Value.score).Take(max))
					{
						string country = p.Key.Length >= 2 ? p.Key.Substring(0, 2) : "";
						text.Append(p.Value.name + "," + p.Value.score + "," + country + "," + (p.Key == uid ? "1" : "0") + ";");
					}
					return text.ToString();
				case "ip":
					return address;
			}
			return "unknown act";
		}
	}
}
