/*
 * Holds one client's session with a licence server. PostAsync sends each request as JSON to the
 * server address plus an endpoint name and records the outcome in LastResponse, and Grant then
 * rebuilds LicensedResources and Resource from the reply. LoginAsync posts credentials, AttachTo
 * re-posts the token from a key that Serialize produced, and LogoutAsync posts a release and drops
 * the session. Each call overwrites the shared email, application and server fields, so a later
 * attach or release goes to whatever the last call set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace BrireLix.Licensing.Cloud.Client
{
    // Client of the cloud licence server, written from its caller (BrireLix.Spatial.Parameters):
    // logs in, re-attaches a saved licence key and releases it. The server alone grants or refuses.
    public class LicenseAccess
    {
        private string _email, _password, _serverUrl, _application;
        private int _timeoutMs = 5000;
        private readonly Func<string, object, object> _callback;
        private readonly Func<string> _serverUrlOf;

        public License.AuthResource Resource { get; private set; }

        // Granted, the server's status code, and the reason when refused.
        public (bool, HttpStatusCode, string) LastResponse { get; private set; } = (false, 0, "Not logged in");

        public List<string> LicensedResources { get; } = new List<string>();

        public string[] Resources => LicensedResources.ToArray();

        public LicenseAccess(string email, string password, string serverUrl, string application, int timeoutMs, Func<string, object, object> callback)
        {
            _email = email; _password = password; _serverUrl = serverUrl; _application = application; _timeoutMs = timeoutMs; _callback = callback;
        }

        public LicenseAccess(License.AuthResource resource)
        {
            Resource = resource;
            _email = resource?.Email; _application = resource?.Application; _serverUrl = resource?.ServerUrl;
        }

        // A client that reads the host's server setting at each login (Parameters.CloudLicense).
        public LicenseAccess(Func<string> serverUrl) => _serverUrlOf = serverUrl;

        public string Serialize() => JsonConvert.SerializeObject(Resource);

        public async Task<bool> LoginAsync() => (await LoginAsync(_email, _password, _serverUrl, _application, _timeoutMs, _callback).ConfigureAwait(false)).Item1;

        public Task<(bool, HttpStatusCode, string)> LoginAsync(string email, string password, string application, int timeoutMs, Func<string, object, object> callback)
            => LoginAsync(email, password, _serverUrlOf?.Invoke() ?? _serverUrl, application, timeoutMs, callback);

        public async Task<(bool, HttpStatusCode, string)> LoginAsync(string email, string password, string serverUrl, string application, int timeoutMs, Func<string, object, object> callback)
        {
            _email = email; _password = password; _serverUrl = serverUrl; _application = application; _timeoutMs = timeoutMs;

            // A null password goes on only if the callback answers true to "PromptPassword";
            // otherwise no request is made.
            if (_password == null && !(callback?.Invoke("PromptPassword", this) is true))
                return LastResponse = (false, 0, "No password given");

            // Grant reads the LastResponse that PostAsync has just set, so the order matters, and
            // Grant touches the reply only when that flag is true, which PostAsync sets only for a
            // non-null reply.
            Grant(await PostAsync("login", new LoginRequest { Email = _email, Password = _password, Application = _application, Machine = Environment.MachineName, Timestamp = DateTimeOffset.Now }).ConfigureAwait(false));
            return LastResponse;
        }

        // Takes up a key saved by Serialize and has the server confirm it.
        public void AttachTo(string key)
        {
            try
            {
                // A malformed key becomes a null Resource instead of an exception.
                Resource = JsonConvert.DeserializeObject<License.AuthResource>(key);
            }
            catch (JsonException)
            {
                Resource = null;
            }

            // The list is cleared first so a refused attach keeps no resources from an earlier
            // session.
            LicensedResources.Clear();

            if (Resource?.Token == null)
            {
                LastResponse = (false, 0, "Invalid license key");
                return;
            }

            _email = Resource.Email; _application = Resource.Application; _serverUrl = Resource.ServerUrl ?? _serverUrl;
            Grant(PostAsync("attach", new LoginRequest { Email = _email, Application = _application, Token = Resource.Token, Machine = Environment.MachineName, Timestamp = DateTimeOffset.Now }).GetAwaiter().GetResult());
        }

        public async Task LogoutAsync(string error, string stackTrace)
        {
            if (Resource == null)
                return;

            // The session is dropped after the post whatever the server answers.
            await PostAsync("release", new ReleaseRequest { Email = _email, Application = _application, Token = Resource.Token, ErrorString = error, StackTrace = stackTrace }).ConfigureAwait(false);
            Resource = null;
            LicensedResources.Clear();
        }

        private void Grant(ManagementResponse response)
        {
            LicensedResources.Clear();

            // A refusal leaves Resource as it was.
            if (!LastResponse.Item1)
                return;

            // For application X, the licences X[a,b], expired X[c], Y[d] and X[b,e] give a, b, e:
            // the wrong application and the past expiry are filtered out, and duplicates keep
            // their first place.
            LicensedResources.AddRange((response.User?.Licenses ?? new License[0]).Where(l => l.Application == _application && (l.Expiry == null || l.Expiry > DateTimeOffset.Now))
                                                                                  .SelectMany(l => l.Resources ?? new string[0]).Distinct());

            // The server's UserInfo becomes the token, and an attach reply without one keeps the
            // earlier token.
            Resource = new License.AuthResource { Email = _email, Application = _application, ServerUrl = _serverUrl, Token = response.UserInfo ?? Resource?.Token, Resources = Resources };

            // A grant with no matching resource is turned into a refusal that keeps the status
            // code, though Resource stays set.
            if (LicensedResources.Count == 0)
                LastResponse = (false, LastResponse.Item2, "No licence for " + _application);
        }

        private async Task<ManagementResponse> PostAsync(string api, object request)
        {
            if (string.IsNullOrEmpty(_serverUrl))
            {
                LastResponse = (false, 0, "No licence server set");
                return null;
            }

            // A trailing slash on the server setting is trimmed so exactly one slash separates it
            // from the endpoint name. Timeouts and network failures arrive as exceptions from
            // HttpClient, not in LastResponse.
            using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(_timeoutMs) })
            using (var answer = await client.PostAsync(_serverUrl.TrimEnd('/') + "/" + api, new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")).ConfigureAwait(false))
            {
                ManagementResponse response = null;

                try
                {
                    response = JsonConvert.DeserializeObject<ManagementResponse>(await answer.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
                catch (JsonException)
                {
                }

                var granted = answer.IsSuccessStatusCode && response != null && response.UsageGranted && string.IsNullOrEmpty(response.Error);
                // The reason is the server's error text, or else the HTTP reason phrase, so a 200
                // reply with usage not granted and no error gives (false, OK, "OK").
                LastResponse = (granted, answer.StatusCode, granted ? null : response?.Error ?? answer.ReasonPhrase);
                return response;
            }
        }
    }
}
