using System.Net.Security;
using System.Net.Sockets;

public class LeaderboardSocketState
{
	public TcpClient socket;
	public SslStream sslStream;
	public volatile bool connected;   // set by the TLS handshake callback on another thread
	public bool loggedIn;
	public byte[] buffer = new byte[4096];
	public byte[] dynamicBuffer;
	public int dynamicBufferSize;
	public int sizeOfCurrentMessage;
}
