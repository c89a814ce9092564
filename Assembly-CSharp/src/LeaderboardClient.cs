/*
 * A TLS client for the leaderboard server. Init loads the saved identity from ClientInfo.bin, and
 * the certificate, key material, host and port from a NetworkAsset resource. Connect resolves and
 * connects in the background, and then CheckingConnection starts a TLS handshake that presents the
 * client certificate. Requests are length-prefixed LeaderboardHeaderInfo packets, and TrySend
 * holds them in a queue while a connection is in progress or before login. The caller must poll
 * TryReceive, which splits incoming bytes into packets, keeps partial packets across calls and
 * dispatches each packet to the message handler, saving any returned id and session for
 * remember-me logins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.IO;
using PlanetXSerializableClasses;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Collections.Generic;

public class LeaderboardClient
{
    /// <summary>
    /// Holds the saved name, id, sessionID and rememberMe flag, plus the certificate collection
    /// built in Init. Login and account responses write it back to ClientInfo.bin.
    /// </summary>
    private ClientInformation      clientInfo;
    private LeaderboardSocketState mySocketState;                         // all information about the client and who we are connected to
    /// <summary>
    /// Marked volatile because the DNS and TLS callback threads write it and the main thread reads
    /// it. It is true from Connect until the handshake finishes or fails, and while it is true
    /// TrySend queues data instead of writing it.
    /// </summary>
    private volatile bool          tryingToConnect;
    /// <summary>
    /// Decoded from base64 in Init and used only to encrypt the login payload.
    /// </summary>
    private byte[]                 hashKey;
    private byte[]                 hashIV;
    private string                 hostFromFile = "leaderboard.example";
    private int                    portFromFile = 35001;
    /// <summary>
    /// Holds packets that wait for a connection or a login. It is emptied when flushed and dropped
    /// by CloseConnection.
    /// </summary>
    private Queue<byte[]>          queuedData = new Queue<byte[]>();
    private ILeaderboardMessageHandler messageHandler;

    // Public accessors
    public string PlayerName { get { return clientInfo.clientName; } }
    /// <summary>
    /// These properties dereference clientInfo and mySocketState, so they need a successful Init
    /// first.
    /// </summary>
    public bool Connected    { get { return mySocketState.connected; } }
    public bool LoggedIn     { get { return mySocketState.loggedIn;}}
    public bool rememberLogin { get { return clientInfo.rememberMe; } set{clientInfo.rememberMe = value;}}


    /// <summary>
    /// The saved identity is loaded before certCollection is set, because the loaded object
    /// receives the collection. Any failure is logged and swallowed, which leaves later fields such
    /// as messageHandler unset.
    /// </summary>
    public void Init(ILeaderboardMessageHandler _handler)
    {
        try
        {
            //Laster inn ClientInformation fra tidligere sesjon
            clientInfo = LoadClientInfo();

            mySocketState = new LeaderboardSocketState();

            //Henter ut sertifikat og andre informasjoner fra ressursene
            clientInfo.certCollection = new X509Certificate2Collection();
            NetworkAsset certificates = Resources.Load<NetworkAsset>("NetworkStuff");
            // Builds the certificate from the raw bytes, with the cert string as its password.
            clientInfo.certCollection.Add(new X509Certificate2(certificates.certFile, certificates.cert));
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            key.FromXmlString(certificates.certKey);
            // SslStream client authentication needs the private key, so the key from the XML is
            // attached only when the certificate does not already carry one.
            if (!clientInfo.certCollection[0].HasPrivateKey) clientInfo.certCollection[0].PrivateKey = key;
            hostFromFile = certificates.hostName;
            portFromFile = certificates.hostPort;
            hashKey      = Convert.FromBase64String(certificates.hashKey);
            hashIV       = Convert.FromBase64String(certificates.hashIV);

            messageHandler = _handler; // bestemmer hvor man skal sende i fra
        }
        catch (Exception e){ Debug.LogError("Init:" + e.Message + " , STACKSTRACE: " + e.StackTrace); }
    }
    public IEnumerator Connect(MonoBehaviour _mono)
    {
        // A new attempt starts when there is no socket yet, or when the old socket is disconnected
        // and no attempt is running.
        if (mySocketState.socket == null || (mySocketState.socket != null && !mySocketState.socket.Connected && !tryingToConnect))
        {
            tryingToConnect = true;
            mySocketState.socket = new TcpClient();
            // the connect below blocks on the DNS callback's thread; SSLHandshakeCompleted makes the socket non-blocking

            IAsyncResult result = Dns.BeginGetHostAddresses(hostFromFile, new AsyncCallback(GetServerIP), null);
            
            // Yields one frame at a time so the main thread is never blocked by the DNS lookup.
            while (!result.IsCompleted)
                yield return null;

            // The coroutine runs on the given MonoBehaviour because this class is not a component
            // itself.
            _mono.StartCoroutine(CheckingConnection());
        }
    }
    /// <summary>
    /// Runs on the thread of the DNS callback. If the lookup returns null, it falls back to
    /// connecting by host name.
    /// </summary>
    private void GetServerIP(IAsyncResult _result)
    {
        try
        {
            IPAddress[] ipArray = Dns.EndGetHostAddresses(_result);
            if (ipArray == null)
                mySocketState.socket.Connect(hostFromFile, portFromFile);
            else
                mySocketState.socket.Connect(ipArray, portFromFile);
        }
        catch (Exception e)
        {
            // the attempt is over: CheckingConnection stops at the null socket and a later Connect may try again
            Debug.Log("GetServerIP: " + e.Message);
            // Locks on the same object as the connected check in CheckingConnection, so the main
            // thread never sees a half-cleared socket.
            lock (mySocketState)
            {
                mySocketState.socket.Close();
                mySocketState.socket = null;
            }
            tryingToConnect = false;
        }
    }

    /// <summary>
    /// Polls once per frame until the socket reports connected or becomes null. It then wraps the
    /// network stream in an SslStream, starts the handshake, waits for it and exits, leaving
    /// SSLHandshakeCompleted to mark the client connected.
    /// </summary>
    private IEnumerator CheckingConnection()
    {
        yield return null;
        while (true)
        {
            bool connected;
            lock (mySocketState) connected = mySocketState.socket != null && mySocketState.socket.Connected;
            if (connected)
            {
                try
                {
                    // The true argument leaves the inner network stream open when the SslStream
                    // closes, which is why CloseConnection also closes the socket. The write
                    // timeout is 3000 ms.
                    mySocketState.sslStream = new SslStream(mySocketState.socket.GetStream(), true, new RemoteCertificateValidationCallback(ValidateServerCertificate), new LocalCertificateSelectionCallback(CertificateSelectionCallback));
                    mySocketState.sslStream.WriteTimeout = 3000;
                }
                catch (Exception _e)
                {
                    Debug.Log("CheckingConnection: CLIENT :" + _e.Message + " , STACKSTRACE: " + _e.StackTrace);
                }

                yield return null;

                IAsyncResult result;
                try
                {
                    // Requests TLS with a certificate revocation check and passes mySocketState as
                    // the async state that SSLHandshakeCompleted reads back.
                    result = mySocketState.sslStream.BeginAuthenticateAsClient("PlanetX Test", clientInfo.certCollection, SslProtocols.Tls, true, new AsyncCallback(SSLHandshakeCompleted), mySocketState); 
                }
                catch (AuthenticationException e)
                {
                    Debug.Log(string.Format("Exception: {0}", e.Message));
                    if (e.InnerException != null)
                    {
                        Debug.Log(string.Format("Inner exception: {0}", e.InnerException.Message));
                    }
                    Debug.Log("Authentication failed - closing the connection.");
                    // A synchronous authentication failure closes both the stream and the socket
                    // but leaves the socket reference set.
                    mySocketState.sslStream.Close();
                    mySocketState.socket.Close();
                    tryingToConnect = false;
                    break;
                }
                catch (Exception _e)
                {
                    Debug.Log(_e.Message + " ::  " + _e.InnerException + (_e.InnerException != null ? " :: " + _e.InnerException.Source + " ::  " + _e.InnerException.TargetSite : ""));
                    tryingToConnect = false;
                    break;
                }

                while (!result.IsCompleted)
                    yield return new WaitForEndOfFrame();

                // The loop ends after one handshake whatever its outcome, so a new attempt needs
                // another call to Connect.
                break;
            }

            // A null socket means GetServerIP failed, so polling stops.
            if (mySocketState.socket == null)
                break;

            yield return null;
        }
    }

    #region Methods for sending data
    /// <summary>
    /// This packet is not sent as login traffic, so it stays queued until the client is logged in.
    /// </summary>
    public void SendLevelData(LevelData _data)
    {
        try
        {
            byte[] header = NetworkHelper.PackageDataWithLength(new LeaderboardHeaderInfo
                (
                    typeOfData: NetworkHelper.SetClientPurpose(Leaderboard_Data.LevelData),
                    data: NetworkHelper.PackageData(_data)
                ));
            TrySend(header);
        }
        catch (Exception e) { Debug.Log("SendLevelData:" + e.Message + " , STACKSTRACE: " + e.StackTrace);}
    }
    /// <summary>
    /// Passes the login flag so the request can go out before login, provided no connection attempt
    /// is running.
    /// </summary>
    public void RequestLeaderboard()
    {
        try
        {
            byte[] header = NetworkHelper.PackageDataWithLength(new LeaderboardHeaderInfo
            (
                typeOfData: NetworkHelper.SetClientPurpose(Leaderboard_Data.Leaderboard)
            ));
            TrySend(header, true);
        }
        catch (Exception e) { Debug.Log("SendLevelData:" + e.Message + " , STACKSTRACE: " + e.StackTrace); }
    }
    /// <summary>
    /// Operator precedence groups the check as (rememberMe and id is "-1") or (rememberMe and
    /// sessionID is empty). A remember-me login without a saved id and session therefore returns
    /// without sending anything. For an explicit login, the name is stored and saved before the
    /// request goes out.
    /// </summary>
    public void Login(bool rememberMe, string _name = "", string _password = "")
    {
        try
        {
            // Vi prøvet å logge inn uten at vi har mottat id og session
            if (rememberMe == true && clientInfo.id == "-1" || rememberMe == true && clientInfo.sessionID == string.Empty)
                return;
            // Vi mente ikke å logge inn med remember me
            else if (rememberMe == false)
                clientInfo.clientName = _name;

            SaveClientInformation(clientInfo);

            // The remember-me path sends the saved id and session in the ClientLoginInfo fields.
            // The other path sends the name and password. Both payloads are encrypted with hashKey
            // and hashIV.
            byte[] header = NetworkHelper.PackageDataWithLength(new LeaderboardHeaderInfo
                (
                    typeOfData: NetworkHelper.SetClientPurpose(Leaderboard_Data.Login), 
                    data: NetworkHelper.EncryptMessage(NetworkHelper.PackageData(rememberMe ? new ClientLoginInfo(clientInfo.id, clientInfo.sessionID) : new ClientLoginInfo(_name, _password)), hashKey, hashIV)
                ));
            TrySend(header, true);
        }
        catch (Exception e) { Debug.Log("Login:"+ e.Message + " , STACKSTRACE: " + e.StackTrace);}
    }

    public void TryCreatingAccount(string _username, string _password, string _playerName, string _email)
    {
        try
        {
            byte[] header = NetworkHelper.PackageDataWithLength(new LeaderboardHeaderInfo
                (
                    typeOfData: NetworkHelper.SetClientPurpose(Leaderboard_Data.UserCreation),
                    data: NetworkHelper.PackageData(new ClientAccountCreation(_username, _password, _playerName, _email))
                ));
            // Sent as login traffic so that account creation works before any login.
            TrySend(header, true);
        }
        catch (Exception e){ Debug.Log("TryCreatingAccount:" + e.Message + " , STACKSTRACE: " + e.StackTrace);}
    }
    /// <summary>
    /// Any logout packet is sent first, while the stream still exists. The method then clears both
    /// flags, closes the socket and the stream, and empties the queue, so queued packets are lost.
    /// Errors are logged only.
    /// </summary>
    public void CloseConnection(bool _sendLogout = false)
    {
        try
        {
            if (_sendLogout)
            {
                byte[] header = NetworkHelper.PackageDataWithLength(new LeaderboardHeaderInfo
                (
                    typeOfData: NetworkHelper.SetClientPurpose(Leaderboard_Data.Logout)
                ));
                TrySend(header, true);
            }

            mySocketState.connected = false;
            mySocketState.loggedIn = false;

            if (mySocketState.socket != null)
                mySocketState.socket.Close();
            if (mySocketState.sslStream != null)
                mySocketState.sslStream.Close();
            mySocketState.socket = null;
            mySocketState.sslStream = null;

            queuedData.Clear();

        }
        catch(Exception e)
        {
            Debug.Log("CloseConnection:" + e.Message + " , STACKSTRACE: " + e.StackTrace);
        }
    }

    #endregion
    #region Sending, Receiving and Decrypting

    /// <summary>
    /// Data is queued while a connection attempt is running, and also when the client is not logged
    /// in and the data is not login traffic. Otherwise it is written synchronously on the caller's
    /// thread, and when logged in the queue is flushed after it. For example, SendLevelData before
    /// login is queued; it goes out after the next send made once loggedIn is true.
    /// </summary>
    private void TrySend(byte[] _data, bool _logIn = false)
    {
        // Hvis vi ikke akkurat har etablert sambandet vekk fra denne tråden, eller logget inn oss
        if (tryingToConnect || (!mySocketState.loggedIn && !_logIn))
        {
            queuedData.Enqueue(_data);          
        }
        else
        {
            mySocketState.sslStream.Write(_data, 0, _data.Length);

            if (mySocketState.loggedIn)
            {
                while(queuedData.Count > 0)
                {
                    byte[] data = queuedData.Dequeue();
                    mySocketState.sslStream.Write(data, 0, data.Length);
                }
            }
        }
    }
    /// <summary>
    /// Accepts the server only when there are no policy errors. A value that combines several
    /// errors matches no case and falls through to rejection.
    /// </summary>
    public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        switch (sslPolicyErrors)
        {
            case SslPolicyErrors.None:
                Console.WriteLine("Nothing");
                return true;
            case SslPolicyErrors.RemoteCertificateChainErrors:
                Console.WriteLine("RemoteCertificateChainErrors");
                return false;
            case SslPolicyErrors.RemoteCertificateNameMismatch:
                Console.WriteLine("RemoteCertificateNameMismatch");
                return false;
            case SslPolicyErrors.RemoteCertificateNotAvailable:
                Console.WriteLine("RemoteCertificateNotAvailable");
                return false;
        }
        // Do not allow this client to communicate with unauthenticated servers.
        return false;
    }
    /// <summary>
    /// Returns the first local certificate, which is the one Init loaded, whatever the server lists
    /// as acceptable issuers.
    /// </summary>
    private static X509Certificate CertificateSelectionCallback(
    object sender,
    string targetHost,
    X509CertificateCollection localCertificates,
    X509Certificate remoteCertificate,
    string[] acceptableIssuers)
    {
        return localCertificates[0];
    }

    /// <summary>
    /// Runs on a callback thread when the handshake ends. On success it clears tryingToConnect,
    /// marks the state as connected, notifies the handler and writes every queued packet without
    /// any login check. On an authentication failure it closes the stream and the socket.
    /// </summary>
    private void SSLHandshakeCompleted(IAsyncResult _result)
    {
        LeaderboardSocketState client = (LeaderboardSocketState)_result.AsyncState;

        try
        {
            client.sslStream.EndAuthenticateAsClient(_result);
            tryingToConnect = false;
            client.connected = true;
            messageHandler.ServerMessage("Connected to server");

            // If there's any data that we tried to send before the connection was established, send it now
            while (queuedData.Count > 0)
            {
                byte[] data = queuedData.Dequeue();
                mySocketState.sslStream.Write(data, 0, data.Length);
            }
        }
        catch (AuthenticationException e)
        {
            Debug.Log(string.Format("Exception: {0}", e.Message));
            if (e.InnerException != null)
            {
                Debug.Log(string.Format("Inner exception: {0}", e.InnerException.Message));
            }
            Debug.Log("Authentication failed - closing the connection.");
            client.sslStream.Close();
            client.socket.Close();
            tryingToConnect = false;
        }
        catch(Exception e)
        {
            Debug.Log(e.Message + " ::  " + e.InnerException + (e.InnerException != null ? " :: " + e.InnerException.Source + " ::  " + e.InnerException.TargetSite : ""));
        }
        // Runs after either outcome. Non-blocking mode lets the main-thread Read in TryReceive
        // return at once, since it is called only when Available reports waiting bytes.
        mySocketState.socket.Client.Blocking = false;
    }

    /// <summary>
    /// Meant to be polled from the main thread. It returns when no bytes are waiting and otherwise
    /// reads up to 4096 bytes into the shared buffer. Any exception, including one from calling it
    /// before a socket exists, is logged and leads to CloseConnection without a logout.
    /// </summary>
    public void TryReceive()
    {
        try
        {
            if (mySocketState.socket.Available == 0)
                return;

            HandleServerMessage(mySocketState, mySocketState.sslStream.Read(mySocketState.buffer, 0, 4096));
        }
        catch (Exception _e)
        {
            Debug.LogError("TryReceive: CLIENT : " + _e.Message + ", Source: " + _e.Source + ", StackTrace: " + _e.StackTrace);
            
            if (mySocketState == null)
                Debug.LogError("MySocketState was null");
            else if (mySocketState.socket == null)
                Debug.LogError("mySocketState.socket was null");
            
            CloseConnection();
        }
    }

    /*
    When the server sends info, we handle it here
    */
    private void HandleServerMessage(LeaderboardSocketState _client, int _lengthReceived)
    {
        if (_lengthReceived == 0)
            return;

        //No left over data
        if(_client.dynamicBufferSize == 0 && _lengthReceived > 3)
        {
            using (MemoryStream messages = new MemoryStream(_client.buffer, 0, _lengthReceived))
            {
                HandleAllHeadersInMessage(messages, _client, _lengthReceived);
            }
        }
        else // There was left over data
        {
            using (MemoryStream messages = new MemoryStream())
            {
                messages.Write(_client.dynamicBuffer, 0, _client.dynamicBufferSize);
                messages.Write(_client.buffer, 0, _lengthReceived);
                messages.Position = 0;

                if(messages.Length >= _client.sizeOfCurrentMessage)
                {
                    HandleAllHeadersInMessage(messages, _client, _lengthReceived + _client.dynamicBufferSize, true);
                }
                else
                {
                    // dynamicBuffer was sized to sizeOfCurrentMessage, so appending fits while the
                    // combined length stays below that size.
                    Buffer.BlockCopy(_client.buffer, 0, _client.dynamicBuffer, _client.dynamicBufferSize, _lengthReceived);
                    _client.dynamicBufferSize += _lengthReceived;
                }
            }
        }
    }

    private void HandleAllHeadersInMessage(MemoryStream _stream, LeaderboardSocketState _client, int _lengthReceived, bool _hadPreviousData = false)
    {
        /*
        Results:
            -   The stream may contain one or more server packets.
                leftOverData tells how much of the stream has not been handled yet, and
                so where the current serverheaderinfo starts.

                When we have handled one serverheaderinfo, we remove the length of this
                serverheaderinfo from the leftover data and loop again using the
                new leftover data position. It starts at 0, which means the whole stream.
            -   If the last packet is not complete, the remaining bytes are kept in
                the dynamic buffer until the rest arrives.
     */
        int leftOverData = 0;
        int lengthOfPacket = 0;
        // The pending bytes are already copied into the stream, so the pending count starts again
        // from zero.
        _client.dynamicBufferSize = 0;


        while (true)
        {
            //Updates the length of the current message, so we only handle one of many headers
            if(ProtoBuf.PlanetX.TryReadLengthPrefix(_stream, ProtoBuf.PrefixStyle.Fixed32, out lengthOfPacket))
                _client.sizeOfCurrentMessage = lengthOfPacket + 4;

            if ((leftOverData == 0 ? _lengthReceived : leftOverData) >= _client.sizeOfCurrentMessage)
            {
                // Rewinds to the start of the current packet so the deserializer can read its
                // prefix again. The packet starts leftOverData bytes before the end of the stream.
                _stream.Position = leftOverData == 0 ? 0 : _stream.Length - leftOverData;

                HandleHeaderInfo(ProtoBuf.PlanetX.DeserializeWithLengthPrefix<LeaderboardHeaderInfo>(_stream, ProtoBuf.PrefixStyle.Fixed32), _client);

                // Counts the bytes left after this packet. For example, 70 bytes holding two
                // 30-byte packets leave 40 and then 10, and the loop keeps going until fewer than
                // 3 bytes remain.
                int tempLength = leftOverData == 0 ? _lengthReceived - _client.sizeOfCurrentMessage : leftOverData - _client.sizeOfCurrentMessage;
                if (tempLength < 3)
                    break;

                leftOverData = tempLength;
                _client.sizeOfCurrentMessage = 0;
            }
            else
            {
                // The packet is incomplete, so a buffer of exactly its full size keeps the tail
                // for the next read. For example, if 50 bytes are received, the first packet takes
                // 30 and the next prefix says 40, then 20 bytes from offset 30 are copied and
                // dynamicBufferSize becomes 20.
                _client.dynamicBuffer = new byte[_client.sizeOfCurrentMessage];
                _client.dynamicBufferSize = 0;
                if (leftOverData == 0) leftOverData = _lengthReceived; // 0 means the whole stream is this partial message

                Buffer.BlockCopy(!_hadPreviousData ? _client.buffer : _stream.ToArray(), !_hadPreviousData ? _lengthReceived - leftOverData : (int)_stream.Length - leftOverData, _client.dynamicBuffer, _client.dynamicBufferSize, leftOverData);
                _client.dynamicBufferSize += leftOverData;

                break; // we don't have the entire message, so just keep it in dynamic memory
            }
        }
    }

    /// <summary>
    /// Dispatches on the purpose decoded from typeOfData. It runs on the main thread through
    /// TryReceive, ignores a null header and logs any exception.
    /// </summary>
    private void HandleHeaderInfo(LeaderboardHeaderInfo _header, LeaderboardSocketState _client)
    {
        try
        {
            if (_header == null)
                return;

            switch (NetworkHelper.GetClientPurpose(_header.typeOfData))
            {
                case Leaderboard_Data.NONE: break;

                case Leaderboard_Data.Leaderboard:
                    {
                        DisplayLeaderboard(_header);
                        break;
                    }
                case Leaderboard_Data.LevelData:
                    {
                        // The level number is the first byte of data, so it can only carry values
                        // from 0 to 255.
                        int levelNumber = _header.data[0];
                        messageHandler.LevelDataReceived(levelNumber);
						Debug.Log("Level " + levelNumber + " was handled by server");
                        break;
                    }
                case Leaderboard_Data.Login:
                    {
                        // Non-null data means the login succeeded, with the id and session sent
                        // back in the user and pass fields. They are saved so a later remember-me
                        // login can reuse them.
                        if (_header.data != null)
                        {
                            ClientLoginInfo _clientInfo = NetworkHelper.UnPackageData<ClientLoginInfo>(_header.data);

                            clientInfo.id = _clientInfo.user;
                            clientInfo.sessionID = _clientInfo.pass;
                            SaveClientInformation(clientInfo);
                            _client.loggedIn = true;
                            messageHandler.LoginMessage("Login succesful!");
                            Debug.Log("Logged IN HURRAYYYYYY!");

                        }
                        else
                        {
                            messageHandler.LoginMessage("Login failed : wrong username or password");
                            _client.loggedIn = false;
                        }
                        break;
                    }
                case Leaderboard_Data.Logout:
                    {
                        // The server ends the session, so the connection is closed without sending
                        // another logout.
                        CloseConnection();
                        Debug.Log("Logging out!");
                        break;
                    }
                case Leaderboard_Data.UserCreation:
                    {
                        if (_header.data == null)
                        {
                            messageHandler.UserCreation("Account creation failed: username or email already exist");
                        }
                        else
                        {
                            Debug.Log("Saving session ID");
                            ClientLoginInfo _clientInfo = NetworkHelper.UnPackageData<ClientLoginInfo>(_header.data);
                            // Stores the id and session like a login does, but does not set
                            // loggedIn.
                            clientInfo.id       = _clientInfo.user;
                            clientInfo.sessionID = _clientInfo.pass;
                            SaveClientInformation(clientInfo);

                            messageHandler.UserCreation("Account successfully created! Level statistics will automatically update the leaderboard. A mail has been sent and is awaiting confirmation.");
                        }
                        break;
                    }
                case Leaderboard_Data.UserHistory:
                    {
                        using (MemoryStream stream = new MemoryStream(_header.data))
                        {
                            LevelData[] levelDataArray = ProtoBuf.PlanetX.Deserialize<LevelData[]>(stream);
                            LevelStatistics.pxData.RecievePersonalbest(levelDataArray);
                        }
                        break;
                    }
            }
        }
        catch(Exception e) { Debug.LogError("MessageHandling: " + e.Message + " StackTrace: " + e.StackTrace); }
    }

    /// <summary>
    /// Exceptions from deserializing are caught in HandleHeaderInfo.
    /// </summary>
    private void DisplayLeaderboard(LeaderboardHeaderInfo _header)
    {
        using (MemoryStream stream = new MemoryStream(_header.data))
        {
            LeaderboardInfo leaderboardInfo = ProtoBuf.PlanetX.Deserialize<LeaderboardInfo>(stream);
            messageHandler.LeaderboardData(leaderboardInfo);
        }
    }
    #endregion

    #region Saving and loading
    /// <summary>
    /// The ?? binds inside the true branch. A file that is missing or cannot be read gives a fresh
    /// ClientInformation, which is written to disk.
    /// </summary>
    private ClientInformation LoadClientInfo()  // Skal alltid finnes hvis man har spillt før, ellers lag en
    {
        return File.Exists(Path.Combine(Application.persistentDataPath, "ClientInfo.bin")) ? LoadFromDisk() ?? CreateNewClientInformation() : CreateNewClientInformation();
    }
    private ClientInformation LoadFromDisk()
    {
        try
        {
            using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "ClientInfo.bin"), FileMode.Open))
            {
                return ProtoBuf.PlanetX.Deserialize<ClientInformation>(stream);
            }
        }
        catch(Exception e) 
        {
            Debug.Log("LoadFromDisk: Loading/Saving Problem: " + e.Message);
            return null;
        }
    }
    /// <summary>
    /// Returns the new object even when writing the file fails, so the game keeps running with
    /// unsaved defaults.
    /// </summary>
    private ClientInformation CreateNewClientInformation()
    {
        ClientInformation Result = new ClientInformation();
        try
        {
            using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "ClientInfo.bin"), FileMode.OpenOrCreate))
            {
                ProtoBuf.PlanetX.Serialize(stream, Result);
                // OpenOrCreate does not truncate the file. Cutting it at the written length
                // removes the stale tail, for example the last 40 bytes when 80 bytes replace an
                // old 120-byte file, which Deserialize would otherwise read.
                stream.SetLength(stream.Position);
            }
        }
        catch (Exception e) { Debug.Log("Creating Guid Problem: " + e.Message); }

        return Result;
    }
    /// <summary>
    /// Rewrites the whole file. Errors are only logged, so the copy on disk can fall behind the one
    /// in memory.
    /// </summary>
    private void SaveClientInformation(ClientInformation _info)
    {
        try
        {
            using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "ClientInfo.bin"), FileMode.OpenOrCreate))
            {
                ProtoBuf.PlanetX.Serialize(stream, _info);
                stream.SetLength(stream.Position);
            }
        }
        catch (Exception e) { Debug.Log("Creating Guid Problem: " + e.Message); }
    }

    #endregion
}
