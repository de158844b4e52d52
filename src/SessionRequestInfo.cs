/*
 * Holds four values about a request (its URL, its HTTP method, and whether it was authenticated
 * and made over a secure connection) as settable properties with no logic or checks of their own.
 */
namespace LanraZo.Web
{
	public class SessionRequestInfo
	{
        private string _HttpMethod;
        private string _Url;
        private bool _IsAuthenticated;
        private bool _IsSecureConnection;

        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }
        public string HttpMethod
        {
            get { return _HttpMethod; }
            set { _HttpMethod = value; }
        }
        public bool IsAuthenticated
        {
            get { return _IsAuthenticated; }
            set { _IsAuthenticated = value; }
        }
        public bool IsSecureConnection
        {
            get { return _IsSecureConnection; }
            set { _IsSecureConnection = value; }
        }
	}
}
