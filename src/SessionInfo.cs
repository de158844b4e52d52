/*
 * Tracks live ASP.NET sessions in application state, using a dictionary keyed by session ID that
 * holds each session's client details and a short history of the URLs it requested. Global.asax
 * hooks drive it in order. Application_Start creates the shared list, Session_Start records
 * request headers and adds the session, PostRequestHandlerExecute appends requests when the
 * logSessionInfo setting is "true", and Session_End removes the session. One SessionUserInfo
 * object is stored both in the session and in the shared dictionary, so updates made through
 * either are visible in both. Dictionary and counter changes take the application lock, and
 * GetDisplayList hands out a snapshot copy.
 */
#region Using

using System;
using System.Collections.Generic;

using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Text;
using System.Configuration;

using System.Data.SqlClient;

#endregion Using

namespace LanraZo.Web
{
	/// <summary>
	/// Used by SessionUserInfoList to tracked requests per session
	/// </summary>
	public class SessionUserInfo  
	{
		private List<SessionRequestInfo> _Requests;
		public List<SessionRequestInfo> Requests
		{
			get { return _Requests; }
			set { _Requests = value; }
		}
		/// <summary>
		/// Joins the tracked requests with &lt;br/&gt;, prefixes secure ones with [S], and
		/// HTML-encodes each URL. A 75-character URL shows only its first 60 characters followed by
		/// "...".
		/// </summary>
		public string RequestsAsString
		{
			get
			{
				var sbRequests = new StringBuilder();
				foreach(var request in _Requests)
				{
					if (sbRequests.Length > 0)
						sbRequests.Append("<br/>");

                    if (request.IsSecureConnection)
                        sbRequests.Append("[S]");

					if (request.Url.Length > 60) 
					{
						sbRequests.Append(HttpUtility.HtmlEncode(request.Url.Substring(0, 60)));
						sbRequests.Append("...");
					}
					else
						sbRequests.Append(HttpUtility.HtmlEncode(request.Url));
				}
				return sbRequests.ToString();
			}
		}

        /// <summary>
        /// Produces the same visible text as RequestsAsString, but wraps each entry in an anchor
        /// whose href is the full, untruncated URL, attribute-encoded.
        /// </summary>
        public string RequestsAsHyperLinkedHtml
        {
            get
            {
                var sbRequests = new StringBuilder();
                foreach (var request in _Requests)
                {
                    if (sbRequests.Length > 0)
                        sbRequests.Append("<br/>");

                    sbRequests.Append("<a href=\"");
                    sbRequests.Append(HttpUtility.HtmlAttributeEncode(request.Url));
                    sbRequests.Append("\">");

                    if (request.IsSecureConnection)
                        sbRequests.Append("[S]");

                    if (request.Url.Length > 60)
                    {
                        sbRequests.Append(HttpUtility.HtmlEncode(request.Url.Substring(0, 60)));
                        sbRequests.Append("...");
                    }
                    else
                        sbRequests.Append(HttpUtility.HtmlEncode(request.Url));

                    sbRequests.Append("</a>");
                }
                return sbRequests.ToString();
            }
        }

		private string _UserAgent;
		public string UserAgent
		{
			get { return _UserAgent;}
			set { _UserAgent = value; }
		}

		private int _TotalBytes;
		public int TotalBytes
		{
            get { return _TotalBytes; }
            // The setter adds to the running total instead of replacing it, so assigning 500 and
            // then 300 leaves 800.
            set { _TotalBytes += value; }
		}

		private string _UserLanguages;
		public string UserLanguages
		{
			get { return _UserLanguages;}
			set { _UserLanguages = value; }
		}

		private string _UrlReferrer;
		public string URLReferrer
		{
			get { return _UrlReferrer; }
			set { _UrlReferrer = value; }
		}

		private string _HostAddress;
		public string HostAddress
		{
			get { return _HostAddress; }
			set { _HostAddress = value; }
		}

		private string _HostName;
		public string HostName
		{
			get { return _HostName; }
			set { _HostName = value; } 
		}

		private DateTime _LastRequestDt;
		public DateTime LastRequestDt
		{
			get { return _LastRequestDt; }
			set { _LastRequestDt = value; }
		}
		public string SecondsFromLastRequest
		{
			get
			{
				TimeSpan tsLastRequest = DateTime.Now.Subtract(_LastRequestDt);
				// The cast truncates toward zero, so 12.9 elapsed seconds is reported as "12".
				int totalSeconds = (int)tsLastRequest.TotalSeconds; 
				return totalSeconds.ToString();
			}
		}
		/// <summary>
		/// LastRequestDt starts at creation time, so SecondsFromLastRequest has a value before any
		/// request is tracked.
		/// </summary>
		public SessionUserInfo()
		{
			_Requests = new List<SessionRequestInfo>();
			_LastRequestDt = DateTime.Now;
		}
	}

	/// <summary>
	/// Keeps track of Session related data in the application state.
	/// </summary>
	public class SessionUserInfoList : Dictionary<string, SessionUserInfo>
	{
		// Application & Session KEYS
		private const string AK_SessionList = "AppSessionList";
		private const string AK_StartTime = "AppStartTime";
		private const string AK_SessionsTotal = "AppSessionTotal";
		private const string SK_SESSIONUSERINFO = "SessionUserInfo";
		/// <summary>
		/// Caps the request history at 10 entries, kept as a sliding window by TrackRequest.
		/// </summary>
		private const int MaxRequestsTrack = 10;

		//Application Global.. called by Application_Start() in Global.asax
		public static void Application_Start()
		{
			HttpApplicationState application = HttpContext.Current.Application;

			SessionUserInfoList sessions = (SessionUserInfoList)application[AK_SessionList];
			// Creates the shared list only if an earlier call has not already stored one.
			if (sessions == null)
				CreateAppSessionTracking(application);
		}
		private static SessionUserInfoList CreateAppSessionTracking(HttpApplicationState application)
		{
			SessionUserInfoList sessions = new SessionUserInfoList();
			// Stores the list, the start time and a session counter of zero together under the
			// lock.
			application.Lock();
			try
			{
				application[AK_SessionList] = sessions;
				application[AK_StartTime] = DateTime.Now;
				application[AK_SessionsTotal] = 0;
			}
			finally
			{
				application.UnLock();
			}
			return sessions;
		}
		//Session START... called by Session_Start() in Global.asax
		public static void Session_Start()
		{
			HttpApplicationState application = HttpContext.Current.Application;
			HttpSessionState session = HttpContext.Current.Session;

			SessionUserInfo info = new SessionUserInfo();
			HttpRequest Request = HttpContext.Current.Request;

            // Header reads are wrapped so that a failure still lets the session be registered. The
            // exception message is kept in URLReferrer in place of the referrer.
            try
            {
                if (Request.UrlReferrer != null)
                    info.URLReferrer = Request.UrlReferrer.ToString();

                info.UserAgent = Request.UserAgent;
                info.HostAddress = Request.UserHostAddress;
                info.HostName = Request.UserHostName;
                if (Request.UserLanguages != null)
                    info.UserLanguages = string.Join(",", Request.UserLanguages);
            }
            catch (Exception ex)
            {
                info.URLReferrer = ex.Message;
            }

			// The same info instance goes into the session and into the shared dictionary, which
			// lets PostRequestHandlerExecute update what GetDisplayList shows.
			session[SK_SESSIONUSERINFO] = info;
			SessionUserInfoList sessions = (SessionUserInfoList)application[AK_SessionList];
			if (sessions == null)
				sessions = CreateAppSessionTracking(application);
			if (sessions != null)
			{
				application.Lock();
				try
				{
					// A session ID is added, and its first request recorded, only if that ID is
					// not already present. The total counter below is incremented either way.
					if (!sessions.ContainsKey(session.SessionID))
					{
						sessions.Add(session.SessionID, info);
                        // This first request is recorded whether or not the logSessionInfo setting
                        // is on.
                        TrackRequest(Request, info);
					}
					application[AK_SessionsTotal] = (int)application[AK_SessionsTotal] + 1;


				}
				finally
				{
					application.UnLock();
				}
			}
		}

        //Session END... called by Session_End() in Global.asax
		public static void Session_End(HttpApplicationState application, HttpSessionState session)
		{
			SessionUserInfoList sessions = (SessionUserInfoList)application[AK_SessionList];
			application.Lock();
			try
			{
				sessions.Remove(session.SessionID);
				// Remove does nothing for an unknown ID, but the counter is decremented
				// regardless, mirroring the unconditional increment in Session_Start.
				application[AK_SessionsTotal] = (int)application[AK_SessionsTotal] - 1;
			}
			finally
			{
				application.UnLock();
			}
		}

		// Called by Application_PostRequestHandlerExecute() in Global.asax
		public static void Application_PostRequestHandlerExecute()
		{
			// Every exception is swallowed here, so request tracking never affects the response.
			try
			{
                //do not log request unless this flag is set to true
                if (ConfigurationManager.AppSettings["logSessionInfo"] == "true")
                {
                    var session = HttpContext.Current.Session;
                    var request = HttpContext.Current.Request;

                   	//if the request url is empty, no need to go further
                    if (string.IsNullOrEmpty(request.RawUrl) == false)
                    { 
                        var userInfo = (SessionUserInfo)session[SK_SESSIONUSERINFO];
                        // Sessions whose info was never stored, such as those without
                        // Session_Start data, are skipped.
                        if (userInfo != null)
                        {
                            TrackRequest(request, userInfo);
                        }
                    }
                }
			} 
			catch (Exception)
			{
				//ignore
			}
		}

		//Helper function.. called by Session_Start() and Application_PostRequestHandlerExecute()
		private static void TrackRequest(HttpRequest request, SessionUserInfo userInfo)
		{
			// A URL is appended only when it differs from the last one recorded, so requests for
			// /a, /a, /b yield [/a, /b]. The byte total and timestamp below are still updated on
			// repeats.
			if ((userInfo.Requests.Count == 0) || (request.RawUrl != userInfo.Requests[userInfo.Requests.Count-1].Url))
			{ 
				// When 10 entries exist, the oldest is dropped before adding, so the history never
				// exceeds 10.
				if (userInfo.Requests.Count >= MaxRequestsTrack) 
					userInfo.Requests.RemoveAt(0);
				SessionRequestInfo requestInfo = new SessionRequestInfo();
				requestInfo.Url = request.RawUrl;
				requestInfo.HttpMethod = request.HttpMethod;
				requestInfo.IsAuthenticated = request.IsAuthenticated;
				requestInfo.IsSecureConnection = request.IsSecureConnection;
				userInfo.Requests.Add(requestInfo);
			}
			// Uses the accumulating setter, so this adds the request's size to the session total.
			userInfo.TotalBytes = request.TotalBytes;
			userInfo.LastRequestDt = DateTime.Now;
		}

		/// <summary>
		/// Returns null when tracking was never set up, otherwise a list independent of the shared
		/// dictionary.
		/// </summary>
		public static IEnumerable<SessionUserInfo> GetDisplayList()
		{
            HttpApplicationState application = HttpContext.Current.Application;
			// A copy of the dictionary values is taken under the application lock, so sessions that
			// start or end meanwhile do not disturb the caller's enumeration.
			SessionUserInfoList sessions = (SessionUserInfoList)application[AK_SessionList];
			if (sessions != null)
			{
				application.Lock();
				try
				{
					return new List<SessionUserInfo>(sessions.Values);
				}
				finally
				{
					application.UnLock();
				}
			}
            // Callers must handle null here, which is returned when no session list exists in
            // application state.
            return null;
		}
    }
}
