/*
 * Frames game messages over one TCP socket using three enumerators that are advanced step by step.
 * Connect opens the socket asynchronously. ReceiveLoop buffers incoming bytes, decodes at most one
 * frame per step and hands it to OnPacket. SendLoop drains the queue that SendPacket fills.
 * Incoming frames carry a 16-bit length, a 7-byte header and a body that may be ciphered and
 * deflated, while outgoing frames use a 5-byte header. PayloadCipher and the byte counters are
 * static, so every instance shares them.
 */
using Scopes;
using App.Protocol.Versions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using App.IO;
using App.Net;
using Logging;

namespace App.Net
{
    public class SocketClient
    {
        public const int QueueCapacity = 20;
        /// <summary>
        /// Running totals across sessions. The constructor loads them from PlayerPrefs, each Send
        /// and Receive adds to them, and SaveStats writes them back.
        /// </summary>
        public static int TotalSendBytes;
        public static int TotalRecvBytes;
        public static float LastStatsSaveTime;
        private Socket socket;
        private Queue<GameMessage> outgoingPackets;
        /// <summary>
        /// Stays -1 until a LoginReturn with major version 1 arrives, and becomes -1 again after
        /// Disconnect.
        /// </summary>
        private int serverMinorVersion;
        /// <summary>
        /// Only the low byte reaches the wire, so the value the server sees wraps every 256
        /// packets.
        /// </summary>
        private int sendSequence;
        private PacketHandler onPacket;
        public static Action<string> OnLog;
        /// <summary>
        /// Applied to outgoing bodies after compression, and to incoming bodies flagged 0x1 before
        /// inflation. SendLoop fixes the frame length before calling it, so it must return as many
        /// bytes as it gets.
        /// </summary>
        public static Func<byte[], byte[]> PayloadCipher;
        /// <summary>
        /// Scratch space for inflation, shared by every instance because it is static.
        /// </summary>
        static byte[] inflateBuffer;

        static SocketClient()
        {
            PayloadCipher = PassThrough;
            inflateBuffer = new byte[16384];
        }

        private static byte[] PassThrough(byte[] data)
        {
            return data;
        }
        
        public static void Log(string a)
        {
            if (OnLog != null)
            {
                OnLog(a);
            }
        }
        
        public SocketClient()
        {
            this.outgoingPackets = new Queue<GameMessage>();
            this.serverMinorVersion = -1;
            LastStatsSaveTime = Time.realtimeSinceStartup;
            // This overwrites the shared counters, so a new client restarts from the last saved
            // totals and loses any growth not yet saved.
            TotalSendBytes = PlayerPrefs.GetInt("xml/TotalSendBytes", 0);
            TotalRecvBytes = PlayerPrefs.GetInt("xml/TotalRecvBytes", 0);
        }
        
        public void Disconnect()
        {
            // Only a connected socket is shut down, but the reference and version are cleared
            // either way. Connected and IsConnected dereference the socket, so they need Connect
            // to run again after this.
            if (this.socket != null && this.socket.Connected)
            {
                try
                {
                    this.socket.Shutdown(SocketShutdown.Both);
                    this.socket.Close();
                }
                catch (Exception exception)
                {
                    DebugLog.LogInfo(exception.ToString());
                }
            }
            
            this.socket = null;
            this.serverMinorVersion = -1;
        }
        
        private void OnConnectCallback(IAsyncResult ar)
        {
            // A refused connect throws here, on the callback's thread: logged, Connect's caller finds the socket not connected.
            try
            {
                this.socket.EndConnect(ar);
            }
            catch (Exception exception)
            {
                DebugLog.LogInfo(exception.ToString());
            }
        }
        
        public bool IsConnected()
        {
            return this.socket.Connected;
        }

        public PacketHandler OnPacket
        {
            get
            {
                return this.onPacket;
            }
            set
            {
                this.onPacket = value;
            }
        }
        
        public IEnumerator Connect(string host, int port)
        {
            this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // NoDelay sends small frames at once instead of batching them, and disabled linger
            // lets Close return immediately.
            this.socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
            this.socket.LingerState = new LingerOption(false, 0);
            IAsyncResult asyncResult = this.socket.BeginConnect(host, port, new AsyncCallback(this.OnConnectCallback), null);
            // This ends once BeginConnect completes, whether or not it succeeded, so callers must
            // check Connected afterwards.
            while (!asyncResult.IsCompleted)
            {
                yield return 0;
            }
            if (this.Connected())
            {
                Log("My ip: " + this.socket.LocalEndPoint.ToString());
            }
            yield break;
        }
        
        public IEnumerator ReceiveLoop()
        {
            // Holds raw received bytes. Position marks the start of the first unparsed frame, and
            // new data is always appended at the end.
            MemoryStream packetBuffer = new MemoryStream(0x80000);
            BinaryReader recvReader = new ByteReader(packetBuffer);
            while (this.socket == null)
            {
                yield return 0;
            }
            byte[] receiveBuffer = new byte[0x80000];
            while (true)
            {
                yield return 0;
                // Once more than 512 KiB has piled up, the unread tail is copied into a fresh
                // stream at position 0 and the reader is rebuilt over it, which discards the
                // consumed bytes.
                if (packetBuffer.Length > 0x80000)
                {
                    MemoryStream newPacketBuffer = new MemoryStream(0x80000);
                    long num = packetBuffer.Length - packetBuffer.Position;
                    if (num > 0L)
                    {
                        byte[] buffer = new byte[num];
                        packetBuffer.Read(buffer, 0, buffer.Length);
                        newPacketBuffer.Write(buffer, 0, (int)num);
                        newPacketBuffer.Position = 0L;
                    }
                    packetBuffer = newPacketBuffer;
                    recvReader = new ByteReader(packetBuffer);
                }
                using (new ScopeGuard("Poll and Receive"))
                {
                    // Polling with a one-microsecond timeout keeps the step from blocking, and at
                    // most one Receive happens per step.
                    if (this.socket.Connected && this.socket.Poll(1, SelectMode.SelectRead))
                    {
                        int length = this.socket.Receive(receiveBuffer);
                        TotalRecvBytes += length;
                        SaveStats();
                        // The read position is saved and restored around the append so that partly
                        // parsed data is not skipped.
                        long position = packetBuffer.Position;
                        packetBuffer.Seek(0L, SeekOrigin.End);
                        packetBuffer.Write(receiveBuffer, 0, length);
                        packetBuffer.Position = position;
                    }
                }

              
                if (packetBuffer.Length - packetBuffer.Position <= 5)
                {
                    continue;
                }
                long lastPosition = packetBuffer.Position;
                // pak_len counts the bytes after this 2-byte field; for example, pak_len 57 means
                // 7 header bytes and a 50-byte body. If those bytes have not all arrived, the
                // position is rewound so the length is reread on the next step.
                int pak_len = recvReader.ReadUInt16();
                if (packetBuffer.Length - packetBuffer.Position < pak_len)
                {
                    packetBuffer.Position = lastPosition;
                    continue;
                }
                // A frame too short to hold the header is skipped whole.
                if (pak_len < HEAD_LENGTH)
                {
                    packetBuffer.Position += pak_len;
                    continue;
                }
                GameMessage.PacketTypeS2C packetType = (GameMessage.PacketTypeS2C)recvReader.ReadByte();
                int userdata = (int)recvReader.ReadByte();
                byte flags = recvReader.ReadByte();
                // Bit 0x2 marks compression and bit 0x1 marks encryption, and decryption runs
                // before inflation.
                byte isCompress = (byte)(flags& 0x2);
                byte isEncrypt = (byte)(flags & 0x1);
                int sequence = recvReader.ReadInt32();
                byte[] encryptBytes = new byte[pak_len - HEAD_LENGTH];
                recvReader.Read(encryptBytes, 0, encryptBytes.Length);
                DebugLog.LogInfo("receive type: " + packetType + ", proto len: " + pak_len);


                
                if (isEncrypt != 0)
                {
                    using (new ScopeGuard("decrypt"))
                    {
                        encryptBytes = PayloadCipher(encryptBytes);
                    }
                }
                byte[] contentBytes;
                using (new ScopeGuard("Decompress"))
                {
                    if (isCompress == 0)
                    {
                        contentBytes = encryptBytes;
                    }
                    else
                    {
                        Stream input = new MemoryStream(encryptBytes, false);
                        InflaterInputStream stream2 = new InflaterInputStream(input);
                        MemoryStream output = new MemoryStream();
                        int size = 0;
                        // Inflates through the shared 16 KiB buffer until the stream is exhausted.
                        while ((size = stream2.Read(inflateBuffer, 0, inflateBuffer.Length)) > 0)
                        {
                            output.Write(inflateBuffer, 0, size);
                        }
                        contentBytes = output.ToArray();
                    }
                }

                bool isRepeat = false;
                GameMessage packet = null;
                using (new ScopeGuard("Packet.Parse"))
                {
                    packet = GameMessage.xlb(packetType, contentBytes, userdata, sequence);
                }

                // A message that fails to parse is dropped, because its bytes were already
                // consumed.
                if (packet == null)
                {
                    continue;
                }
                if (packet.PacketType == (int)GameMessage.PacketTypeS2C.LoginReturn)
                {
                    ClientVersion versionInfo = packet.xkx as ClientVersion;
                    // Only major version 1 records a minor version; any other major resets it to
                    // -1.
                    this.serverMinorVersion = versionInfo.GetVersionMajor() == 1 ? versionInfo.GetVersionMinor() : -1;
                }
                if (!isRepeat && this.onPacket != null)
                {
                    using (new ScopeGuard("OnPacket"))
                    {
                        // Handlers run inside this enumerator's step, so an exception from one
                        // propagates out of ReceiveLoop.
                        this.onPacket(packet);
                    }
                }
            }
        }

        public IEnumerator SendLoop()
        {
            while (true)
            {
                // The loop yields only when the queue is empty, so every queued packet goes out in
                // the same step.
                if (this.outgoingPackets.Count == 0) {
                    yield return 0;
                    continue;
                }
                // Peek is used rather than Dequeue so the packet leaves the queue only after Send
                // returns.
                GameMessage pak = this.outgoingPackets.Peek();
                byte[] contentBytes = pak.EncodeBody();
                bool isCompress = false;
                // Bodies longer than 20 bytes are deflated, and shorter ones are sent as they are.
                if (contentBytes.Length > 20) // min compress size = 20
                {
                    MemoryStream input = new MemoryStream();
                    DeflaterOutputStream stream2 = new DeflaterOutputStream(input);
                    stream2.Write(contentBytes, 0, contentBytes.Length);
                    stream2.Finish();
                    contentBytes = input.ToArray();
                    isCompress = true;
                }
                int userdata = this.sendSequence++;
                // Length counts the three header bytes after the length field plus the body, and
                // is written low byte first, keeping only 16 bits. For a 100-byte body the length
                // is 103, written as bytes 0x67 0x00, in a 105-byte frame.
                int length = contentBytes.Length + 3;

                byte[] writeBytes = new byte[length + 2];
                writeBytes[0] = (byte)(length & 0x00ff); // length
                writeBytes[1] = (byte) (length>>8);
                writeBytes[2] = (byte) pak.PacketType;  // type
                writeBytes[3] = (byte)userdata; // userdata
                // The flag byte holds 1 for a compressed body, and no flag marks encryption in
                // this direction.
                writeBytes[4] = (byte)(isCompress ? 1 : 0); // isCompress

                // encrypt
                if (pak.PacketType != (int)GameMessage.PacketTypeC2S.Login && pak.PacketType != (int)GameMessage.PacketTypeC2S.Reconnect)
                {
                    // Login and Reconnect bodies go out unciphered, while every other type passes
                    // through PayloadCipher.
                    contentBytes = PayloadCipher(contentBytes);
                }

                Array.Copy(contentBytes, 0, writeBytes, 5, contentBytes.Length);
                if (pak.PacketType != (int)GameMessage.PacketTypeC2S.Ack)
                {
                    DebugLog.LogInfo("send: " + ((GameMessage.PacketTypeC2S)pak.PacketType) + "  length: " + writeBytes.Length + ", type: " + pak.xkx);
                }
                this.socket.Send(writeBytes);
                TotalSendBytes += writeBytes.Length;
                SaveStats();
                this.outgoingPackets.Dequeue();
            }
        }

        void SaveStats()
        {
            // Runs on every send and receive, but writes PlayerPrefs only when more than 60
            // seconds have passed since the last write.
            if (Time.realtimeSinceStartup - LastStatsSaveTime > 60f)
            {
                LastStatsSaveTime = Time.realtimeSinceStartup;
                PlayerPrefs.SetInt("xml/TotalSendBytes", TotalSendBytes);
                PlayerPrefs.SetInt("xml/TotalRecvBytes", TotalRecvBytes);
                DebugLog.LogWarning(string.Format("total send: {0}, recv: {1}", TotalSendBytes, TotalRecvBytes));
            }
        }
        
        public void SendPacket(GameMessage a)
        {
            // This only queues the message, and SendLoop sends it on its next step.
            this.outgoingPackets.Enqueue(a);
        }

        public Queue<GameMessage> OutgoingPackets
        {
            get
            {
                return this.outgoingPackets;
            }
            set
            {
                // SendLoop reads this field on each pass, so a replacement queue takes effect from
                // then on.
                this.outgoingPackets = value;
            }
        }
        
        public void Update()
        {
        }
        
        public bool Connected()
        {
            return this.socket.Connected;
        }

        /// <summary>
        /// The type, userdata and flag bytes plus a 4-byte sequence, which follow the length field
        /// of a received frame.
        /// </summary>
        private const int HEAD_LENGTH = 7;

        public delegate void PacketHandler(GameMessage pak);
    }
}
