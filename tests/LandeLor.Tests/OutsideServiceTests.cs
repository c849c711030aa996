/*
 * Checks three calls that leave the game by reading what they write to standard output or by
 * serving a real local HTTP request. The share builds a form-encoded intent URL. The SDK
 * connection logs its key and its success. The web view fetches a URL from an HttpListener on a
 * free loopback port and hands script messages to the callback given to Init.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LanbeTix;
using UnityEngine;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>
	/// Job 4: the Twitter share, the Tapjoy connection and the web view.
	/// </summary>
	public class OutsideServiceTests
	{
		// What the action writes to standard output.
		private static string Capture(Action action)
		{
			// Capture swaps Console.Out for a StringWriter and puts the original back in finally,
			// so an action that throws still leaves later output going to the real console.
			TextWriter original = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(original);
			}
			return output.ToString();
		}

		[Fact]
		public void TwitterShareOpensTheIntentUrlWithTheEscapedText()
		{
			string output = Capture(() => SNS.Twitter.clTwitterClient.OpenTwitterPost("Q1: 2+2=4 & #quiz é"));

			// Form encoding turns spaces into +, escapes reserved characters as lowercase %xx and
			// writes é as its two UTF-8 bytes; the trailing newline shows the URL ends right
			// there.
			Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=Q1%3a+2%2b2%3d4+%26+%23quiz+%c3%a9" + Environment.NewLine, output);
		}

		[Fact]
		public void TapjoyConnectsWithTheSdkKeyOfAppEnvAlt()
		{
			TapjoyManager tapjoy = Singleton<TapjoyManager>.Instance;
			string output = Capture(() =>
			{
				// As the title does at F_INIT_TAPJOY.
				tapjoy.Initialize();
				tapjoy.Connect();
			});
			tapjoy.Dispose();

			Assert.Contains("Tapjoy Connect " + AppEnvAlt.Tapjoy_SdkKey, output);
			Assert.Contains("TapjoySdk Connect Success !!!", output);
			Assert.True(tapjoy.IsConnect());
		}

		[Fact]
		public async Task WebViewLoadsTheUrlAndHandsPageMessagesToItsCallback()
		{
			// Binding port 0 lets the system pick a free port; the probe is stopped again so the
			// HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			using (HttpListener page = new HttpListener())
			{
				page.Prefixes.Add("http://127.0.0.1:" + port + "/");
				page.Start();
				// The wait for a request starts before LoadURL, so the listener is already waiting
				// when the view's request arrives.
				Task<HttpListenerContext> request = page.GetContextAsync();

				List<string> messages = new List<string>();
				WebView view = new GameObject("WebViewObject").AddComponent<WebView>();
				view.Init(messages.Add);
				view.LoadURL("http://127.0.0.1:" + port + "/info/notice.html");

				// WaitAsync throws a TimeoutException after five seconds if no request comes, so
				// the test fails instead of hanging.
				HttpListenerContext context = await request.WaitAsync(TimeSpan.FromSeconds(5));
				Assert.Equal("/info/notice.html", context.Request.Url.AbsolutePath);
				context.Response.Close();

				// As the page's script calls Unity.call('EXIT').
				view.CallFromJS("EXIT");
				// Init was given messages.Add, so the string passed to CallFromJS shows up
				// unchanged as the single entry.
				Assert.Equal(new[] { "EXIT" }, messages);
			}
		}
	}
}
