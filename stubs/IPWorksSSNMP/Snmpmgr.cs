/*
 * Stand-in for the commercial nsoftware.IPWorksSSNMP library, which no package registry serves.
 * It holds only the members that ompServiceCtrl's SNMPUtility uses. SendGetRequest does a real
 * SNMP v2c GET over UDP with the community (BER encoded) to RemoteHost:RemotePort; it throws on a
 * timeout or an error status, and Value gives "" for an OID the agent lacks.
 * The SNMPv3 fields (User, EncryptionPassword, EncryptionAlgorithm, AuthenticationProtocol) are
 * taken and not used: every request is v2c. Timeout is in milliseconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace nsoftware.IPWorksSSNMP
{
    public enum SnmpmgrEncryptionAlgorithms { eaDES, eaAES }

    public enum SnmpmgrAuthenticationProtocols { apMD5, apSHA1 }

    /// <summary>One variable of a request: its OID, and the value the agent gave for it.</summary>
    public class SNMPObject
    {
        public SNMPObject(string oid)
        {
            Oid = oid;
            Value = string.Empty;
        }

        public string Oid { get; set; }

        public string Value { get; set; }
    }

    /// <summary>SNMP manager: sends GET requests for its Objects and keeps the answers.</summary>
    public class Snmpmgr
    {
        private const int SNMP_VERSION_2C = 1;
        private const byte TAG_GET_REQUEST = 0xA0;
        private const byte TAG_RESPONSE = 0xA2;
        private static readonly string[] ErrorNames =
        {
            "noError", "tooBig", "noSuchName", "badValue", "readOnly", "genErr", "noAccess", "wrongType",
            "wrongLength", "wrongEncoding", "wrongValue", "noCreation", "inconsistentValue",
            "resourceUnavailable", "commitFailed", "undoFailed", "authorizationError", "notWritable",
            "inconsistentName"
        };
        private static int lastRequestId = Environment.TickCount & 0xFFFF;

        private readonly List<SNMPObject> objects = new List<SNMPObject>();

        public Snmpmgr()
        {
            RemotePort = 161;
            Community = "public";
            // Timeout is counted in milliseconds here, starting at 1000, whereas IPWorks
            // components count Timeout in seconds, so a value meant for the real library gives a
            // far shorter wait in this stub.
            Timeout = 1000;
            ErrorDescription = string.Empty;
        }

        public string RemoteHost { get; set; }

        public int RemotePort { get; set; }

        public string Community { get; set; }

        public string User { get; set; }

        public string EncryptionPassword { get; set; }

        public SnmpmgrEncryptionAlgorithms EncryptionAlgorithm { get; set; }

        public SnmpmgrAuthenticationProtocols AuthenticationProtocol { get; set; }

        /// <summary>How long to wait for the answer, in milliseconds.</summary>
        public int Timeout { get; set; }

        public List<SNMPObject> Objects
        {
            get { return objects; }
        }

        /// <summary>What went wrong in the last request; empty when it succeeded.</summary>
        public string ErrorDescription { get; private set; }

        /// <summary>The value the agent gave for the OID in the last request; "" when it has none.</summary>
        public string Value(string oid)
        {
            foreach (SNMPObject obj in objects)
            {
                if (NormalizeOid(obj.Oid) == NormalizeOid(oid))
                {
                    return obj.Value ?? string.Empty;
                }
            }
            return string.Empty;
        }

        public void SendGetRequest()
        {
            ErrorDescription = string.Empty;
            foreach (SNMPObject obj in objects)
            {
                obj.Value = string.Empty;
            }

            int requestId = System.Threading.Interlocked.Increment(ref lastRequestId) & 0x7FFFFFFF;
            byte[] request = EncodeGetRequest(requestId);
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(Timeout);

            using (UdpClient udp = new UdpClient(AddressFamily.InterNetwork))
            {
                try
                {
                    udp.Connect(RemoteHost, RemotePort);
                    udp.Send(request, request.Length);
                    while (true)
                    {
                        int remaining = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                        if (remaining <= 0)
                        {
                            throw new SocketException((int)SocketError.TimedOut);
                        }
                        udp.Client.ReceiveTimeout = remaining;
                        IPEndPoint from = null;
                        byte[] response = udp.Receive(ref from);
                        if (ReadResponse(response, requestId))
                        {
                            return;
                        }
                    }
                }
                catch (SocketException ex)
                {
                    if (ex.SocketErrorCode != SocketError.TimedOut)
                    {
                        ErrorDescription = ex.Message;
                        throw;
                    }
                    ErrorDescription = string.Format("Timeout: no response from {0}:{1}", RemoteHost, RemotePort);
                    throw new TimeoutException(ErrorDescription, ex);
                }
            }
        }

        private byte[] EncodeGetRequest(int requestId)
        {
            MemoryStream varbinds = new MemoryStream();
            foreach (SNMPObject obj in objects)
            {
                byte[] oid = Tlv(0x06, EncodeOid(obj.Oid));
                byte[] nullValue = Tlv(0x05, new byte[0]);
                byte[] varbind = Tlv(0x30, Concat(oid, nullValue));
                varbinds.Write(varbind, 0, varbind.Length);
            }

            byte[] pdu = Tlv(TAG_GET_REQUEST, Concat(
                Tlv(0x02, EncodeInteger(requestId)),
                Tlv(0x02, EncodeInteger(0)),
                Tlv(0x02, EncodeInteger(0)),
                Tlv(0x30, varbinds.ToArray())));

            return Tlv(0x30, Concat(
                Tlv(0x02, EncodeInteger(SNMP_VERSION_2C)),
                Tlv(0x04, Encoding.ASCII.GetBytes(Community ?? string.Empty)),
                pdu));
        }

        /// <summary>Reads a response; false when it answers another request.</summary>
        private bool ReadResponse(byte[] data, int requestId)
        {
            BerReader message = new BerReader(data, 0, data.Length).ReadSequence(0x30);
            message.Read(0x02);                 // version
            message.Read(0x04);                 // community
            BerReader pdu = message.ReadSequence(TAG_RESPONSE);
            if (DecodeInteger(pdu.Read(0x02)) != requestId)
            {
                return false;
            }
            long errorStatus = DecodeInteger(pdu.Read(0x02));
            long errorIndex = DecodeInteger(pdu.Read(0x02));
            if (errorStatus != 0)
            {
                string name = errorStatus < ErrorNames.Length ? ErrorNames[errorStatus] : "error " + errorStatus;
                ErrorDescription = string.Format("{0} (error index {1})", name, errorIndex);
                throw new Exception(ErrorDescription);
            }

            BerReader varbinds = pdu.ReadSequence(0x30);
            while (!varbinds.AtEnd)
            {
                BerReader varbind = varbinds.ReadSequence(0x30);
                string oid = DecodeOid(varbind.Read(0x06));
                byte tag;
                byte[] value = varbind.Read(out tag);
                foreach (SNMPObject obj in objects)
                {
                    if (NormalizeOid(obj.Oid) == oid)
                    {
                        obj.Value = ValueToString(tag, value);
                    }
                }
            }
            return true;
        }

        private static string ValueToString(byte tag, byte[] value)
        {
            switch (tag)
            {
                case 0x02:                      // INTEGER
                    return DecodeInteger(value).ToString();
                case 0x04:                      // OCTET STRING
                    return Encoding.UTF8.GetString(value);
                case 0x06:                      // OBJECT IDENTIFIER
                    return DecodeOid(value);
                case 0x40:                      // IpAddress
                    return new IPAddress(value).ToString();
                case 0x41:                      // Counter32
                case 0x42:                      // Gauge32
                case 0x43:                      // TimeTicks
                case 0x46:                      // Counter64
                    ulong number = 0;
                    foreach (byte b in value)
                    {
                        number = (number << 8) | b;
                    }
                    return number.ToString();
                default:                        // NULL, noSuchObject, noSuchInstance, endOfMibView
                    return string.Empty;
            }
        }

        private static string NormalizeOid(string oid)
        {
            return (oid ?? string.Empty).Trim().TrimStart('.');
        }

        private static byte[] EncodeOid(string oid)
        {
            string[] parts = NormalizeOid(oid).Split('.');
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)(int.Parse(parts[0]) * 40 + int.Parse(parts[1])));
            for (int i = 2; i < parts.Length; i++)
            {
                uint arc = uint.Parse(parts[i]);
                Stack<byte> bytes = new Stack<byte>();
                bytes.Push((byte)(arc & 0x7F));
                for (arc >>= 7; arc > 0; arc >>= 7)
                {
                    bytes.Push((byte)(0x80 | (arc & 0x7F)));
                }
                foreach (byte b in bytes)
                {
                    ms.WriteByte(b);
                }
            }
            return ms.ToArray();
        }

        private static string DecodeOid(byte[] value)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(value[0] / 40).Append('.').Append(value[0] % 40);
            ulong arc = 0;
            for (int i = 1; i < value.Length; i++)
            {
                arc = (arc << 7) | (uint)(value[i] & 0x7F);
                if ((value[i] & 0x80) == 0)
                {
                    sb.Append('.').Append(arc);
                    arc = 0;
                }
            }
            return sb.ToString();
        }

        private static byte[] EncodeInteger(long value)
        {
            List<byte> bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)(value & 0xFF));
                value >>= 8;
            }
            while (!(value == 0 && (bytes[0] & 0x80) == 0) && !(value == -1 && (bytes[0] & 0x80) != 0));
            return bytes.ToArray();
        }

        private static long DecodeInteger(byte[] value)
        {
            long result = (value.Length > 0 && (value[0] & 0x80) != 0) ? -1 : 0;
            foreach (byte b in value)
            {
                result = (result << 8) | b;
            }
            return result;
        }

        private static byte[] Tlv(byte tag, byte[] content)
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(tag);
            int length = content.Length;
            if (length < 0x80)
            {
                ms.WriteByte((byte)length);
            }
            else
            {
                byte[] lengthBytes = { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length };
                int skip = 0;
                while (lengthBytes[skip] == 0)
                {
                    skip++;
                }
                ms.WriteByte((byte)(0x80 | (4 - skip)));
                ms.Write(lengthBytes, skip, 4 - skip);
            }
            ms.Write(content, 0, content.Length);
            return ms.ToArray();
        }

        private static byte[] Concat(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] part in parts)
            {
                ms.Write(part, 0, part.Length);
            }
            return ms.ToArray();
        }

        /// <summary>Reads BER elements one after another from a part of a buffer.</summary>
        private class BerReader
        {
            private readonly byte[] data;
            private readonly int end;
            private int pos;

            public BerReader(byte[] data, int start, int end)
            {
                this.data = data;
                this.pos = start;
                this.end = end;
            }

            public bool AtEnd
            {
                get { return pos >= end; }
            }

            public byte[] Read(byte expectedTag)
            {
                byte tag;
                byte[] content = Read(out tag);
                if (tag != expectedTag)
                {
                    throw new InvalidDataException(string.Format("SNMP: expected tag 0x{0:X2}, got 0x{1:X2}", expectedTag, tag));
                }
                return content;
            }

            public byte[] Read(out byte tag)
            {
                int start;
                int length = Header(out tag, out start);
                byte[] content = new byte[length];
                Array.Copy(data, start, content, 0, length);
                return content;
            }

            public BerReader ReadSequence(byte expectedTag)
            {
                byte tag;
                int start;
                int length = Header(out tag, out start);
                if (tag != expectedTag)
                {
                    throw new InvalidDataException(string.Format("SNMP: expected tag 0x{0:X2}, got 0x{1:X2}", expectedTag, tag));
                }
                return new BerReader(data, start, start + length);
            }

            private int Header(out byte tag, out int contentStart)
            {
                if (pos + 2 > end)
                {
                    throw new InvalidDataException("SNMP: truncated message");
                }
                tag = data[pos++];
                int length = data[pos++];
                if ((length & 0x80) != 0)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int i = 0; i < count; i++)
                    {
                        length = (length << 8) | data[pos++];
                    }
                }
                if (pos + length > end)
                {
                    throw new InvalidDataException("SNMP: truncated message");
                }
                contentStart = pos;
                pos += length;
                return length;
            }
        }
    }
}
