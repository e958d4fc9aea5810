/*
 * Mutable result of one LicenseApi request. Post fills success, network error and body, then Parse
 * may overwrite those and add the rest from the reply's JSON fields.
 */
namespace Glide.Engine
{
    public sealed class ServerResponse
    {
        private bool _success;
        /// <summary>
        /// True only when no HTTP reply arrived; an error status from the server leaves it false.
        /// </summary>
        private bool _networkError;
        private bool _valid;
        private bool _restricted;
        /// <summary>
        /// Holds, depending on the path, the raw reply text, an exception message, the reply's
        /// error field, or null.
        /// </summary>
        private string _body;
        private string _message;
        private string _token;
        /// <summary>
        /// Code and level keep 0 when the reply lacks them or they fail to parse as integers.
        /// </summary>
        private int _code;
        private int _level;

        public bool GetSuccess() { return _success; }
        public void SetSuccess(bool value) { _success = value; }

        public bool GetNetworkError() { return _networkError; }
        public void SetNetworkError(bool value) { _networkError = value; }

        public bool GetValid() { return _valid; }
        public void SetValid(bool value) { _valid = value; }

        public bool GetRestricted() { return _restricted; }
        public void SetRestricted(bool value) { _restricted = value; }

        public string GetBody() { return _body; }
        public void SetBody(string value) { _body = value; }

        public string GetMessage() { return _message; }
        public void SetMessage(string value) { _message = value; }

        public string GetToken() { return _token; }
        public void SetToken(string value) { _token = value; }

        public int GetCode() { return _code; }
        public void SetCode(int value) { _code = value; }

        public int GetLevel() { return _level; }
        public void SetLevel(int value) { _level = value; }
    }
}
