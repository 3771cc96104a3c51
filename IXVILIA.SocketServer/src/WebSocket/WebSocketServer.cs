// IXVILIA.WebSocket: the program's own WebSocket server. A small
// RFC 6455 server on TcpListener with the members MainForm uses (Mono's HttpListener has no
// WebSocket support). Each connection runs on its own background thread, so the callbacks run off
// the UI thread; that thread and the accept thread keep the server alive as long as the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace IXVILIA.WebSocket
{
    public interface IWebSocketConnectionInfo
    {
        /// <summary>Đường dẫn của yêu cầu kết nối (vd: "/")</summary>
        string Path { get; }
        /// <summary>Mã phiên kết nối</summary>
        Guid Id { get; }
    }

    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }
        Action OnClose { get; set; }
        Action<string> OnMessage { get; set; }
        Task Send(string message);
        IWebSocketConnectionInfo ConnectionInfo { get; }
    }

    public class WebSocketServer : IDisposable
    {
        readonly TcpListener _listener;

        public WebSocketServer(string location)
        {
            Uri _uri = new Uri(location);
            IPAddress _ip = _uri.Host == "localhost" ? IPAddress.Loopback : IPAddress.Parse(_uri.Host);
            _listener = new TcpListener(_ip, _uri.Port);
        }

        public void Start(Action<IWebSocketConnection> config)
        {
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient _client;
                    try { _client = _listener.AcceptTcpClient(); }
                    catch { return; }
                    WebSocketConnection _conn = new WebSocketConnection(_client);
                    config(_conn);
                    new Thread(_conn._run) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "IXVILIA.WebSocket" }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }

    class WebSocketConnection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        const string GUID_ACCEPT = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
        readonly TcpClient _client;
        readonly object _lockSend = new object();
        Stream _stream;

        public Action OnOpen { get; set; } = () => { };
        public Action OnClose { get; set; } = () => { };
        public Action<string> OnMessage { get; set; } = m => { };
        public IWebSocketConnectionInfo ConnectionInfo { get { return this; } }
        public string Path { get; private set; } = "/";
        public Guid Id { get; } = Guid.NewGuid();

        public WebSocketConnection(TcpClient client)
        {
            _client = client;
        }

        public Task Send(string message)
        {
            try
            {
                _sendFrame(0x1, Encoding.UTF8.GetBytes(message ?? ""));
                return Task.FromResult(0);
            }
            catch (Exception ex)
            {
                TaskCompletionSource<int> _tcs = new TaskCompletionSource<int>();
                _tcs.SetException(ex);
                return _tcs.Task;
            }
        }

        internal void _run()
        {
            bool _isOpen = false;
            try
            {
                _stream = _client.GetStream();
                if (!_handshake()) return;
                _isOpen = true;
                OnOpen();

                MemoryStream _message = null;
                int _opMessage = 0;
                while (true)
                {
                    byte[] _head = _read(2);
                    bool _fin = (_head[0] & 0x80) != 0;
                    int _op = _head[0] & 0x0F;
                    long _len = _head[1] & 0x7F;
                    if (_len == 126) _len = (long)_readNumber(2);
                    else if (_len == 127) _len = (long)_readNumber(8);
                    byte[] _mask = (_head[1] & 0x80) != 0 ? _read(4) : null;
                    byte[] _payload = _read((int)_len);
                    if (_mask != null)
                        for (int i = 0; i < _payload.Length; i++) _payload[i] ^= _mask[i % 4];

                    if (_op == 0x8)
                    {
                        // đóng kết nối: gửi lại mã đóng của client
                        try { _sendFrame(0x8, _payload.Length >= 2 ? new byte[] { _payload[0], _payload[1] } : new byte[0]); } catch { }
                        return;
                    }
                    if (_op == 0x9) { _sendFrame(0xA, _payload); continue; }
                    if (_op == 0xA) continue;
                    if (_op == 0x1 || _op == 0x2)
                    {
                        _message = new MemoryStream();
                        _opMessage = _op;
                    }
                    if (_message == null) continue;
                    _message.Write(_payload, 0, _payload.Length);
                    if (_fin)
                    {
                        if (_opMessage == 0x1) OnMessage(Encoding.UTF8.GetString(_message.ToArray()));
                        _message = null;
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            finally
            {
                try { _client.Close(); } catch { }
                if (_isOpen) OnClose();
            }
        }

        bool _handshake()
        {
            // đọc phần header HTTP tới dòng trống
            List<byte> _bytes = new List<byte>();
            while (_bytes.Count < 4 || !(_bytes[_bytes.Count - 4] == 13 && _bytes[_bytes.Count - 3] == 10 && _bytes[_bytes.Count - 2] == 13 && _bytes[_bytes.Count - 1] == 10))
            {
                int b = _stream.ReadByte();
                if (b < 0) return false;
                _bytes.Add((byte)b);
            }
            string[] _lines = Encoding.UTF8.GetString(_bytes.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] _request = _lines[0].Split(' ');
            string _key = "";
            foreach (string _line in _lines)
            {
                int i = _line.IndexOf(':');
                if (i > 0 && _line.Substring(0, i).Trim().Equals("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase))
                    _key = _line.Substring(i + 1).Trim();
            }
            if (_request.Length < 2 || _request[0] != "GET" || _key.Length == 0)
            {
                byte[] _bad = Encoding.ASCII.GetBytes("HTTP/1.1 400 Bad Request\r\nConnection: close\r\nContent-Length: 0\r\n\r\n");
                _stream.Write(_bad, 0, _bad.Length);
                return false;
            }
            Path = _request[1];
            string _accept;
            using (SHA1 _sha1 = SHA1.Create())
                _accept = Convert.ToBase64String(_sha1.ComputeHash(Encoding.ASCII.GetBytes(_key + GUID_ACCEPT)));
            byte[] _response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + _accept + "\r\n\r\n");
            lock (_lockSend) _stream.Write(_response, 0, _response.Length);
            return true;
        }

        void _sendFrame(int op, byte[] payload)
        {
            MemoryStream _frame = new MemoryStream();
            _frame.WriteByte((byte)(0x80 | op));
            if (payload.Length < 126) _frame.WriteByte((byte)payload.Length);
            else if (payload.Length <= 0xFFFF)
            {
                _frame.WriteByte(126);
                _frame.WriteByte((byte)(payload.Length >> 8));
                _frame.WriteByte((byte)payload.Length);
            }
            else
            {
                _frame.WriteByte(127);
                for (int i = 7; i >= 0; i--) _frame.WriteByte((byte)((long)payload.Length >> (8 * i)));
            }
            _frame.Write(payload, 0, payload.Length);
            lock (_lockSend) _stream.Write(_frame.ToArray(), 0, (int)_frame.Length);
        }

        byte[] _read(int count)
        {
            byte[] _buffer = new byte[count];
            int _offset = 0;
            while (_offset < count)
            {
                int n = _stream.Read(_buffer, _offset, count - _offset);
                if (n <= 0) throw new IOException("Kết nối đã đóng");
                _offset += n;
            }
            return _buffer;
        }

        ulong _readNumber(int size)
        {
            ulong _value = 0;
            foreach (byte b in _read(size)) _value = (_value << 8) | b;
            return _value;
        }
    }
}
