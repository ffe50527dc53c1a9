// Stand-in for the TwitPic and Issuu web APIs: answers their requests from an XML data file, on
// 127.0.0.1 only. The services keep their URLs; the default web proxy is pointed here, and the
// request's path tells which API is asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.Api
{
    public class ApiServer
    {
        private readonly XElement data;
        private readonly TcpListener listener;

        /// <summary>
        /// Port 0 takes a free port; Port tells which once started.
        /// </summary>
        public ApiServer(int port, string dataPath)
        {
            data = XElement.Load(dataPath);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Answer(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Answers one connection's requests until the client closes it.
        /// </summary>
        private void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream);
                    string requestLine;
                    while ((requestLine = reader.ReadLine()) != null)
                    {
                        Answer(requestLine, reader, stream);
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private void Answer(string requestLine, StreamReader reader, NetworkStream stream)
        {
            // A proxied request names the whole URL: "GET http://host/path?query HTTP/1.1".
            Uri url = new Uri(new Uri("http://localhost/"), requestLine.Split(' ')[1]);
            // Headers are read and dropped and no request body is read, unlike an HTTP server,
            // which reads a body of the given Content-Length.
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            Dictionary<string, string> query = url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "");
            XElement answer = Find(url.AbsolutePath, query);
            byte[] body = answer == null ? new byte[0] : Encoding.UTF8.GetBytes(answer.ToString());
            string head = (answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
                "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + body.Length + "\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// The answer to a request, or null for 404.
        /// </summary>
        private XElement Find(string path, Dictionary<string, string> query)
        {
            switch (path)
            {
                case "/2/users/show.xml":
                    return TwitPicUser(Value(query, "username"));
                case "/2/media/show.xml":
                    return data.Element("twitpic").Descendants("image").FirstOrDefault(image => (string)image.Element("short_id") == Value(query, "id"));
                case "/1_0":
                    return Issuu(query);
                default:
                    return null;
            }
        }

        private XElement TwitPicUser(string username)
        {
            XElement user = data.Element("twitpic").Elements("user").FirstOrDefault(u => (string)u.Element("username") == username);
            if (user == null)
            {
                return null;
            }
            XElement answer = new XElement(user);
            answer.Add(new XElement("photo_count", user.Descendants("image").Count()));
            return answer;
        }

        private XElement Issuu(Dictionary<string, string> query)
        {
            XElement account = data.Element("issuu").Elements("account").FirstOrDefault(a => (string)a.Attribute("apiKey") == Value(query, "apiKey"));
            if (account == null)
            {
                return IssuuFailure("Invalid API key");
            }
            // The signature is the MD5 of the secret followed by every other parameter's name and
            // value, in alphabetical order of name.
            string signed = (string)account.Attribute("secret") + string.Concat(query.Where(p => p.Key != "signature")
                .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + p.Value));
            if (Value(query, "signature") != Md5(signed))
            {
                return IssuuFailure("Invalid signature");
            }
            IEnumerable<XElement> documents = account.Elements("document");
            switch (Value(query, "action"))
            {
                case "issuu.documents.list":
                    string access = Value(query, "access");
                    return IssuuResult(documents.Where(d => access == null || (string)d.Attribute("access") == access));
                case "issuu.folders.list":
                    return IssuuResult(account.Elements("folder").Select(folder => new XElement(folder.Name, folder.Attributes(),
                        new XAttribute("items", documents.Count(d => d.Descendants("folder").Any(f => (string)f.Attribute("id") == (string)folder.Attribute("folderId")))))));
                default:
                    return IssuuFailure("Unknown action");
            }
        }

        private static XElement IssuuResult(IEnumerable<XElement> items)
        {
            return new XElement("rsp", new XAttribute("stat", "ok"), new XElement("result", items));
        }

        private static XElement IssuuFailure(string message)
        {
            return new XElement("rsp", new XAttribute("stat", "fail"), new XElement("error", new XAttribute("message", message)));
        }

        private static string Value(Dictionary<string, string> query, string name)
        {
            string value;
            return query.TryGetValue(name, out value) ? value : null;
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
