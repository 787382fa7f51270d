// Stand-in for the warranty web service (binding AssetServiceSoap) that the warranty tools 019 and 020
// call: an HTTP server on 127.0.0.1 that answers the one SOAP 1.1 operation GetAssetInformation.
// The assets it knows come from a data file: an <Assets> element in the service's namespace holding
// <Asset> elements shaped as the service returns them (AssetHeaderData with ServiceTag, Entitlements,
// optionally DupilcateAssets and UserMessage). For each comma-separated service tag asked it returns
// the asset whose ServiceTag matches; a tag it doesn't hold gets no asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AssetService.Stub
{
    public class AssetServer
    {
        public static readonly XNamespace Service = "http://support.torritix.com/WebServices/";
        public const string SoapAction = "http://support.torritix.com/WebServices/GetAssetInformation";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        readonly Dictionary<string, XElement> _assets = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        readonly TcpListener _listener;

        /// <summary>Loads the assets of dataFile; port 0 takes a free port.</summary>
        public AssetServer(string dataFile, int port)
        {
            foreach (XElement asset in XDocument.Load(dataFile).Root.Elements(Service + "Asset"))
            {
                _assets[(string)asset.Element(Service + "AssetHeaderData").Element(Service + "ServiceTag")] = asset;
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public string Url { get { return "http://127.0.0.1:" + Port + "/services/assetservice.asmx"; } }

        public AssetServer Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = _listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => Serve(client));
                    }
                }
                catch (SocketException) { } // stopped
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return this;
        }

        public void Stop()
        {
            _listener.Stop();
        }

        // One request a connection: the request line and headers, the body of Content-Length bytes,
        // then the answer and close. A request through a proxy (absolute URI) is answered the same.
        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string requestLine = ReadLine(stream);
                    string line;
                    while (!string.IsNullOrEmpty(line = ReadLine(stream)))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    {
                        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    byte[] body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
                    for (int read = 0, n; read < body.Length; read += n)
                    {
                        if ((n = stream.Read(body, read, body.Length - read)) == 0) throw new EndOfStreamException();
                    }

                    int status = 200;
                    string answer;
                    headers.TryGetValue("SOAPAction", out value);
                    if (requestLine == null || !requestLine.StartsWith("POST "))
                    {
                        status = 405;
                        answer = Fault("soap:Client", "Only POST is served.");
                    }
                    else if ((value ?? "").Trim('"') != SoapAction)
                    {
                        status = 500;
                        answer = Fault("soap:Client", "Server did not recognize the value of HTTP Header SOAPAction: " + value + ".");
                    }
                    else
                    {
                        answer = Answer(XDocument.Parse(Encoding.UTF8.GetString(body)), out status);
                    }
                    byte[] content = Encoding.UTF8.GetBytes(answer);
                    Write(stream, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: text/xml; charset=utf-8\r\n" +
                        "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(content, 0, content.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("AssetService.Stub: request failed: " + e.Message);
                }
            }
        }

        string Answer(XDocument request, out int status)
        {
            XElement call = request.Root.Element(Soap + "Body")?.Element(Service + "GetAssetInformation");
            if (call == null)
            {
                status = 500;
                return Fault("soap:Client", "The body holds no GetAssetInformation request.");
            }
            string serviceTags = (string)call.Element(Service + "serviceTags") ?? "";

            XElement result = new XElement(Service + "GetAssetInformationResult");
            foreach (string tag in serviceTags.Split(',').Select(t => t.Trim()).Where(t => t != ""))
            {
                XElement asset;
                if (_assets.TryGetValue(tag, out asset)) result.Add(asset);
            }
            Console.WriteLine("GetAssetInformation(" + serviceTags + "): " + result.Elements().Count() + " asset/s");
            status = 200;
            return Envelope(new XElement(Service + "GetAssetInformationResponse", result));
        }

        static string Fault(string code, string message)
        {
            return Envelope(new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message)));
        }

        static string Envelope(XElement content)
        {
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
                new XElement(Soap + "Body", content));
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + envelope.ToString(SaveOptions.DisableFormatting);
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1 && b != '\n')
            {
                if (b != '\r') line.Append((char)b);
            }
            return b == -1 && line.Length == 0 ? null : line.ToString();
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
