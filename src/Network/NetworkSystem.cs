using System.Collections.Generic;

// The client's connection. The far end is the in-process server stand-in: it answers a packet
// by queueing packets, which ProcessPackets (once a frame) hands to their handlers.
public class NetworkSystem
{
    public static NetworkSystem Instance { get; } = new NetworkSystem();

    private readonly Queue<PacketBase> m_Received = new Queue<PacketBase>();
    private GameServer m_Server;

    public void Connect(GameServer server)
    {
        m_Server = server;
        m_Received.Clear();
    }

    public void SendMessage(PacketBase packet)
    {
        m_Server.Receive(packet, m_Received);
    }

    public void ProcessPackets()
    {
        while (m_Received.Count > 0)
        {
            m_Received.Dequeue().Handle();
        }
    }
}
