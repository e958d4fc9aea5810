// Stand-in for the licence service that LicenseApi talks to, which is not ours: an HTTP listener
// on 127.0.0.1 at the port its caller gives. It reads each activate, check and deactivate request
// and refuses it with the error field. It holds no keys, so it never grants one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using Resources;

namespace Glide.Stubs
{
    public sealed class LicenseServerStub : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LicenseServerStub(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "Licence service stand-in" }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                using (context.Response) Refuse(context);
            }
        }

        private static void Refuse(HttpListenerContext context)
        {
            Dictionary<string, object> fields = null;
            try
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    fields = new JavaScriptSerializer().DeserializeObject(reader.ReadToEnd()) as Dictionary<string, object>;
            }
            catch (ArgumentException) { }

            string path = context.Request.Url.AbsolutePath;
            string error = "license_invalid";   // every key is unknown here
            context.Response.StatusCode = 403;
            if (path != ResourceStrings.StringResource52() && path != ResourceStrings.StringResource53() && path != ResourceStrings.StringResource54())
            {
                error = "not_found";
                context.Response.StatusCode = 404;
            }
            else if (fields == null || !(fields.TryGetValue(ResourceStrings.StringResource47(), out object key) && key is string)
                     || !fields.ContainsKey(ResourceStrings.StringResource48()))
            {
                error = "license_missing";
                context.Response.StatusCode = 400;
            }

            string json = new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { ResourceStrings.StringResource59(), error } });
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            context.Response.ContentType = ResourceStrings.StringResource57();
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
