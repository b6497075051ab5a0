// A message between the client and the game server. Handle is the client's handler of a packet
// the server sent; packets the client sends have none.
public abstract class PacketBase
{
    public virtual void Handle()
    {
    }
}
