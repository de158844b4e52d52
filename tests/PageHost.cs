/*
 * Hosts the test site in its own ASP.NET application domain and drives it the way a browser would.
 * Browser creates one Host on first use through ApplicationHost. Each Get or Post goes through
 * Send to Host.Process, which builds a WorkerRequest, runs it through HttpRuntime and waits for
 * its end. WorkerRequest answers the runtime with the given verb, form body and headers, and
 * records each Set-Cookie header. Browser then parses those cookies into its jar and keeps the
 * page, query and HTML, so that Post can replay the page's hidden fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

// The pages share one hosted application, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LanraZo.Web.Tests
{
	/// <summary>
	/// Runs requests on the test site inside its own ASP.NET application domain.
	/// </summary>
	public class Host : MarshalByRefObject
	{
		/// <summary>
		/// Returning null gives the remoted Host an unlimited lifetime lease, so its proxy in the
		/// test domain does not expire between tests.
		/// </summary>
		public override object InitializeLifetimeService() { return null; }

		public string[] Process(string verb, string page, string query, string body, string[] headers)
		{
			StringWriter output = new StringWriter();
			WorkerRequest request = new WorkerRequest(verb, page, query, body, headers, output);
			HttpRuntime.ProcessRequest(request);
			// The request can end asynchronously, so Process waits up to 30 seconds for
			// EndOfRequest's signal. On timeout, whatever output exists so far is returned.
			request.Done.WaitOne(30000);
			// Two strings cross the domain boundary: the Set-Cookie values joined by newlines,
			// then the response body.
			return new string[] { string.Join("\n", request.SetCookies.ToArray()), output.ToString() };
		}
	}

	/// <summary>
	/// A request with a verb, a form body and request headers; keeps the cookies set.
	/// </summary>
	public class WorkerRequest : SimpleWorkerRequest
	{
		private string _Verb;
		private byte[] _Body;
		private string[] _Headers;
		public List<string> SetCookies = new List<string>();
		/// <summary>
		/// Set by EndOfRequest, and waited on by Host.Process.
		/// </summary>
		public ManualResetEvent Done = new ManualResetEvent(false);

		public WorkerRequest(string verb, string page, string query, string body, string[] headers, TextWriter output)
			: base(page, query, output)
		{
			_Verb = verb;
			// A null body becomes an empty one, so a GET has a zero-length body.
			_Body = Encoding.UTF8.GetBytes(body ?? "");
			_Headers = headers;
		}

		public override string GetHttpVerbName() { return _Verb; }
		public override byte[] GetPreloadedEntityBody() { return _Body; }
		public override int GetPreloadedEntityBodyLength() { return _Body.Length; }
		public override int GetTotalEntityBodyLength() { return _Body.Length; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }

		public override string GetKnownRequestHeader(int index)
		{
			// For POST, the length and form content type are supplied here, so ASP.NET parses the
			// body as form fields.
			if(index == HeaderContentLength && _Verb == "POST")
				return _Body.Length.ToString();
			if(index == HeaderContentType && _Verb == "POST")
				return "application/x-www-form-urlencoded";
			// Other known headers are looked up by name in the given list first, and fall back to
			// the base class default.
			string value = GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
			return value ?? base.GetKnownRequestHeader(index);
		}

		public override string GetUnknownRequestHeader(string name)
		{
			// Even indexes hold names and odd indexes their values. The first case-insensitive
			// match wins, and an unpaired last name is skipped.
			for(int i = 0; i + 1 < _Headers.Length; i += 2)
			{
				if(string.Equals(_Headers[i], name, StringComparison.OrdinalIgnoreCase))
					return _Headers[i + 1];
			}
			return null;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			// Only Set-Cookie headers are recorded, and every other response header is dropped.
			if(index == HeaderSetCookie)
				SetCookies.Add(value);
		}

		public override void EndOfRequest() { Done.Set(); }
	}

	/// <summary>
	/// A browser of the test site: GET and POST with the cookies that earlier responses set.
	/// </summary>
	public class Browser
	{
		/// <summary>
		/// Static, so every Browser shares one hosted application and therefore one set of server
		/// sessions.
		/// </summary>
		private static Host _Host;
		public Dictionary<string, string> Cookies = new Dictionary<string, string>();
		public List<string> Headers = new List<string>();
		public string Page;
		public string Query;
		public string Html;
		public string SetCookies;

		public static Host Site
		{
			get
			{
				if(_Host == null)
				{
					// CodeBase is a URI, and LocalPath turns it into a file path. The site folder
					// is three levels up from the assembly.
					string site = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Browser).Assembly.CodeBase).LocalPath), "../../../site");
					_Host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Path.GetFullPath(site));
				}
				return _Host;
			}
		}

		public string Get(string page, string query = "")
		{
			return Send("GET", page, query, "");
		}

		/// <summary>
		/// Posts the last page back: its hidden fields, then the given name/value pairs.
		/// </summary>
		public string Post(params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			// Hidden inputs of the last page, such as the view state, are read with their values
			// HTML-decoded. The given pairs then override them or add new fields by name.
			foreach(Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
				form[Attribute(m.Value, "name")] = HttpUtility.HtmlDecode(Attribute(m.Value, "value"));
			for(int i = 0; i + 1 < fields.Length; i += 2)
				form[fields[i]] = fields[i + 1];
			StringBuilder body = new StringBuilder();
			// The form is sent url-encoded, as name=value pairs joined by &.
			foreach(KeyValuePair<string, string> field in form)
				body.Append(body.Length > 0 ? "&" : "").Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value));
			// The post goes back to the page and query of the last request.
			return Send("POST", Page, Query, body.ToString());
		}

		private string Send(string verb, string page, string query, string body)
		{
			List<string> headers = new List<string>(Headers);
			// All cookies go out in one Cookie header, as name=value pairs joined by '; '.
			if(Cookies.Count > 0)
			{
				List<string> pairs = new List<string>();
				foreach(KeyValuePair<string, string> cookie in Cookies)
					pairs.Add(cookie.Key + "=" + cookie.Value);
				headers.Add("Cookie");
				headers.Add(string.Join("; ", pairs.ToArray()));
			}
			string[] result = Site.Process(verb, page, query, body, headers.ToArray());
			Page = page;
			Query = query;
			SetCookies = result[0];
			// Each Set-Cookie line is cut at its first = and at the first ; after it. For example,
			// 'a=1; path=/' stores a as 1, and a later cookie with the same name overwrites it.
			foreach(string line in SetCookies.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if(eq > 0)
					Cookies[line.Substring(0, eq)] = line.Substring(eq + 1).Split(';')[0];
			}
			Html = result[1];
			return Html;
		}

		public static string Attribute(string tag, string name)
		{
			// The name must follow whitespace so that it does not match the tail of another
			// attribute. The result is null when the attribute is absent.
			Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups[1].Value : null;
		}
	}
}
