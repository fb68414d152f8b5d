// Stand-in for the maker's web services: SOAP 1.1 dispatch (BasicHttpBinding, no addressing) over
// HttpListener onto objects that implement the operations of the project's own service contracts,
// plus plain file serving (GET/HEAD with Last-Modified and Range) for the URLs it hands out.
namespace ExperienceServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>A SOAP fault to send back; Detail null gives a fault without detail.</summary>
    public class SoapFault : Exception
    {
        public object Detail { get; private set; }

        public SoapFault(string reason, object detail = null) : base(reason)
        {
            Detail = detail;
        }
    }

    public class SoapHost : IDisposable
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string Tempuri = "http://tempuri.org/";

        class Operation
        {
            public MethodInfo Contract;
            public MethodInfo Implementation;
            public object Service;
            public string Name;
            public bool OneWay;
        }

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Operation> operations = new Dictionary<string, Operation>();
        readonly string filesDir;
        Thread thread;

        public SoapHost(string baseUrl, string filesDir)
        {
            if (!baseUrl.EndsWith("/")) baseUrl += "/";
            listener.Prefixes.Add(baseUrl);
            this.filesDir = filesDir;
        }

        /// <summary>Serves every operation of the contract interface with the same-named method of service.</summary>
        public void AddService(Type contract, object service)
        {
            foreach (MethodInfo m in contract.GetMethods())
            {
                OperationContractAttribute oc = m.GetCustomAttribute<OperationContractAttribute>();
                if (oc == null || oc.AsyncPattern) continue;
                Type[] types = m.GetParameters().Select(p => p.ParameterType).ToArray();
                operations[oc.Action] = new Operation
                {
                    Contract = m,
                    Implementation = service.GetType().GetMethod(m.Name, types),
                    Service = service,
                    Name = oc.Name ?? m.Name,
                    OneWay = oc.IsOneWay
                };
            }
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { break; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }

        void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (context.Request.HttpMethod == "POST")
                    HandleSoap(context);
                else if (path.StartsWith("/files/"))
                    ServeFile(context, Uri.UnescapeDataString(path.Substring("/files/".Length)));
                else
                    context.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { context.Response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }

        void HandleSoap(HttpListenerContext context)
        {
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            Operation op;
            if (!operations.TryGetValue(action, out op))
            {
                WriteFault(context.Response, new SoapFault("No operation for action " + action));
                return;
            }
            XDocument doc = XDocument.Load(context.Request.InputStream);
            XNamespace s = SoapNs;
            XElement header = doc.Root.Element(s + "Header");
            XElement request = doc.Root.Element(s + "Body").Elements().First();
            ParameterInfo[] parameters = op.Contract.GetParameters();
            object[] args = new object[parameters.Length];
            bool messageContract = parameters.Length == 1 && parameters[0].ParameterType.GetCustomAttribute<MessageContractAttribute>() != null;
            if (messageContract)
                args[0] = ReadMessage(parameters[0].ParameterType, header, request);
            else
                for (int i = 0; i < parameters.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    if (type.IsByRef) continue;
                    XElement e = request.Element(XName.Get(parameters[i].Name, Tempuri));
                    args[i] = e == null ? (type.IsValueType ? Activator.CreateInstance(type) : null)
                        : new DataContractSerializer(type, parameters[i].Name, Tempuri).ReadObject(e.CreateReader());
                }
            object result;
            try
            {
                result = op.Implementation.Invoke(op.Service, args);
            }
            catch (TargetInvocationException e) when (e.InnerException is SoapFault)
            {
                WriteFault(context.Response, (SoapFault)e.InnerException);
                return;
            }
            if (op.OneWay)
            {
                context.Response.StatusCode = 202;
                return;
            }
            WriteEnvelope(context.Response, 200, w =>
            {
                if (messageContract)
                {
                    WriteMessage(w, result);
                    return;
                }
                w.WriteStartElement("s", "Body", SoapNs);
                w.WriteStartElement(op.Name + "Response", Tempuri);
                if (op.Contract.ReturnType != typeof(void))
                    new DataContractSerializer(op.Contract.ReturnType, op.Name + "Result", Tempuri).WriteObject(w, result);
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].ParameterType.IsByRef)
                        new DataContractSerializer(parameters[i].ParameterType.GetElementType(), parameters[i].Name, Tempuri).WriteObject(w, args[i]);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        /// <summary>Builds a message contract: headers from the SOAP header, a Stream body member from base64.</summary>
        static object ReadMessage(Type type, XElement header, XElement wrapper)
        {
            object message = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields())
            {
                MessageHeaderAttribute h = f.GetCustomAttribute<MessageHeaderAttribute>();
                MessageBodyMemberAttribute b = f.GetCustomAttribute<MessageBodyMemberAttribute>();
                string ns = h != null ? h.Namespace : b != null ? b.Namespace : null;
                XElement e = h != null ? header?.Element(XName.Get(f.Name, ns)) : b != null ? wrapper.Element(XName.Get(f.Name, ns)) : null;
                if (e == null) continue;
                if (f.FieldType == typeof(Stream))
                    f.SetValue(message, new MemoryStream(Convert.FromBase64String(e.Value)));
                else
                    f.SetValue(message, new DataContractSerializer(f.FieldType, f.Name, ns).ReadObject(e.CreateReader()));
            }
            return message;
        }

        static void WriteMessage(XmlWriter w, object message)
        {
            Type type = message.GetType();
            MessageContractAttribute mc = type.GetCustomAttribute<MessageContractAttribute>();
            FieldInfo[] fields = type.GetFields();
            w.WriteStartElement("s", "Header", SoapNs);
            foreach (FieldInfo f in fields)
            {
                MessageHeaderAttribute h = f.GetCustomAttribute<MessageHeaderAttribute>();
                if (h != null)
                    new DataContractSerializer(f.FieldType, f.Name, h.Namespace).WriteObject(w, f.GetValue(message));
            }
            w.WriteEndElement();
            w.WriteStartElement("s", "Body", SoapNs);
            w.WriteStartElement(mc.WrapperName, mc.WrapperNamespace);
            foreach (FieldInfo f in fields.Where(f => f.GetCustomAttribute<MessageBodyMemberAttribute>() != null)
                .OrderBy(f => f.GetCustomAttribute<MessageBodyMemberAttribute>().Order))
                new DataContractSerializer(f.FieldType, f.Name, f.GetCustomAttribute<MessageBodyMemberAttribute>().Namespace).WriteObject(w, f.GetValue(message));
            w.WriteEndElement();
            w.WriteEndElement();
        }

        static void WriteFault(HttpListenerResponse response, SoapFault fault)
        {
            WriteEnvelope(response, 500, w =>
            {
                w.WriteStartElement("s", "Body", SoapNs);
                w.WriteStartElement("s", "Fault", SoapNs);
                w.WriteElementString("faultcode", "s:Client");
                w.WriteStartElement("faultstring");
                w.WriteAttributeString("xml", "lang", null, "en-US");
                w.WriteString(fault.Message);
                w.WriteEndElement();
                if (fault.Detail != null)
                {
                    w.WriteStartElement("detail");
                    new DataContractSerializer(fault.Detail.GetType()).WriteObject(w, fault.Detail);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        static void WriteEnvelope(HttpListenerResponse response, int status, Action<XmlWriter> content)
        {
            MemoryStream buffer = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("s", "Envelope", SoapNs);
                content(w);
                w.WriteEndElement();
            }
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = buffer.Length;
            buffer.Position = 0;
            buffer.CopyTo(response.OutputStream);
        }

        void ServeFile(HttpListenerContext context, string name)
        {
            string file = Path.Combine(filesDir, Path.GetFileName(name));
            HttpListenerResponse response = context.Response;
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            FileInfo info = new FileInfo(file);
            long start = 0, end = info.Length - 1;
            string range = context.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes=") && !range.Contains(","))
            {
                string[] parts = range.Substring(6).Split('-');
                if (parts[0].Length > 0) start = long.Parse(parts[0]);
                if (parts[1].Length > 0) end = Math.Min(long.Parse(parts[1]), end);
                if (parts[0].Length == 0) start = info.Length - long.Parse(parts[1]);
                if (start > end || start < 0)
                {
                    response.StatusCode = 416;
                    response.AddHeader("Content-Range", "bytes */" + info.Length);
                    return;
                }
                response.StatusCode = 206;
                response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + info.Length);
            }
            response.AddHeader("Accept-Ranges", "bytes");
            response.AddHeader("Last-Modified", info.LastWriteTimeUtc.ToString("R"));
            response.ContentType = "application/octet-stream";
            response.ContentLength64 = end - start + 1;
            if (context.Request.HttpMethod == "HEAD") return;
            using (FileStream fs = File.OpenRead(file))
            {
                fs.Position = start;
                byte[] chunk = new byte[81920];
                long left = end - start + 1;
                int n;
                while (left > 0 && (n = fs.Read(chunk, 0, (int)Math.Min(chunk.Length, left))) > 0)
                {
                    response.OutputStream.Write(chunk, 0, n);
                    left -= n;
                }
            }
        }
    }
}
