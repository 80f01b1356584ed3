/// <summary>
/// Server addresses. Every entry points at this machine, on SmartFox's usual port.
/// </summary>
public class ServerInfo
{
	public static readonly ServerInfo SERVER_LOCAL = new ServerInfo("127.0.0.1", 9933, "127.0.0.1", 9933);
	/// <summary>
	/// Only the references are readonly. The fields are public and writable, so changing one
	/// entry's host or port changes it for every user of that entry.
	/// </summary>
	public static readonly ServerInfo SERVER_TEST = new ServerInfo("127.0.0.1", 9933, "127.0.0.1", 9933);
	public static readonly ServerInfo SERVER_EU = new ServerInfo("127.0.0.1", 9933, "127.0.0.1", 9933);
	public static readonly ServerInfo SERVER_USA = new ServerInfo("127.0.0.1", 9933, "127.0.0.1", 9933);

	public string Host_TCP;
	public int Port_TCP;
	public string Host_UDP;
	public int Port_UDP;

	/// <summary>
	/// TCP and UDP are kept as separate host and port pairs; each entry above passes the same host
	/// and port for both.
	/// </summary>
	public ServerInfo(string hostTCP, int portTCP, string hostUDP, int portUDP)
	{
		Host_TCP = hostTCP;
		Port_TCP = portTCP;
		Host_UDP = hostUDP;
		Port_UDP = portUDP;
	}
}
