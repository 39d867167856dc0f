/*
 * Sends WebDAV requests through HttpWebRequest, where each method builds one request carrying the
 * Basic credentials stored at construction, sends it and closes the response. DirectoryExists
 * turns any failure into false and Delete ignores failures, while CreateDirectory, CreateFile and
 * ReadFile let request exceptions reach the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Caldetix.Studio.Tml
{
    class WebDav
    {
        /// <summary>
        /// Holds Basic credentials for the constructor's URI prefix only, so requests to URIs
        /// outside that prefix get no credentials from this cache.
        /// </summary>
        private CredentialCache fCredentials;

        public WebDav(string uri, string user, string password)
        {
            fCredentials = new CredentialCache();
            fCredentials.Add(new System.Uri(uri), "Basic", new System.Net.NetworkCredential(user, password));
        }

        public bool DirectoryExists(string uri)
        {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(uri);
			request.Credentials = fCredentials;
			// HEAD fetches headers only, and any exception, such as a WebException for a 404 or a
			// network error, gives false.
			request.Method = "HEAD";

			try {
				HttpWebResponse response = (HttpWebResponse) request.GetResponse();
				response.Close();
			}
			catch
            {
                return false;
            }

            return true;
        }

        public void CreateDirectory(string uri)
        {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(uri);
			request.Credentials = fCredentials;
			// MKCOL is the WebDAV method for creating a collection, and an error status is thrown
			// from GetResponse.
			request.Method = "MKCOL";

			HttpWebResponse response = (HttpWebResponse) request.GetResponse();
			response.Close();
        }

        public void CreateFile(string uri, string filename)
        {
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create(uri);
			request.Credentials = fCredentials;
			request.Method = "PUT";
            request.ContentType = "octet-stream";

            byte[] bytes = File.ReadAllBytes(filename);
            // Set before GetRequestStream so the whole file, already read into memory, goes as one
            // fixed-length body.
            request.ContentLength = bytes.Length;
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            HttpWebResponse response = (HttpWebResponse) request.GetResponse();
			response.Close();
        }

        public string ReadFile(string uri)
        {
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create(uri);
			request.Credentials = fCredentials;
			request.Method = "GET";
            request.Headers.Add("Translate", "f");  // Skip TML-->XML translaation.

			HttpWebResponse response = (HttpWebResponse) request.GetResponse();
			Stream stream = response.GetResponseStream();
            // The body is always decoded as UTF-8, whatever charset the response declares.
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            string content = reader.ReadToEnd();

			response.Close();
			stream.Close();

            return content;
        }

        public void Delete(string uri)
        {
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create(uri);
			request.Credentials = fCredentials;
			request.Method = "DELETE";

			// Every failure is swallowed, so deleting a missing resource returns silently.
			try {
				HttpWebResponse response = (HttpWebResponse) request.GetResponse();
				response.Close();
			}
            catch
            {
                // Ignore exceptions.
            }
        }
    }
}
